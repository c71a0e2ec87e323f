/*
 * Manages the kennel screens: a grid of character profile buttons and, for a chosen character, its
 * traits and skins lists with a matching background. Init shows the characters list, makes sure a
 * button list exists, lays out the grid and disposes the child lists. Picking a profile records
 * the selection, switches to the profile screen and closes the slider; OnFakeSelectProfile also
 * fills the child lists from the selected Id.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using DataTransfer;

public class KennelUI : UIManager
{
	public ProfileButton avatarItem;
	public UIGrid grid;
	public TraitsUIList  traitsUI;
	public SkinsUIList skinsUI;
	public UITexture background;

	public GlobalSliderUI slider;
	
	private List<VirtualGood> _avatarGoods;
	private List<ProfileButton> _profileButtons;

	private ProfileButton _selectedItem;

	public void Init()
	{
		grid.enabled = false;
		ToggleScreen(ToggleUIObjects.CharactersList);
		FakeInit();
		InitHook();
	}

	/// <summary>
	/// Virtual so subclasses can replace what follows Init; by default it lays out the button list
	/// and disposes both child lists.
	/// </summary>
	protected virtual void InitHook()
	{
		UpdateGrid(grid, _profileButtons);
		DisposeChildLists();
	}

	private void RealInit()
	{
		// Builds only when either list is missing, so later calls keep the existing buttons.
		if(_avatarGoods == null || _profileButtons == null)
		{
			_profileButtons = new List<ProfileButton>();
			_avatarGoods = GameRoot.Grow.GetGoodsByCategory(GrowAssets.AVATAR_CATEGORY.Name);
			GenerateList();
		}
	}

	private void FakeInit()
	{
		if(_avatarGoods == null || _profileButtons == null)
		{
			grid.enabled = false;
			_profileButtons = new List<ProfileButton>();
		}
	}

	void GenerateList()
	{
		for(int i = 0; i < _avatarGoods.Count; i++)
		{
			VirtualGood good = _avatarGoods[i];
			GameObject buttonObject = Instantiate(avatarItem.gameObject);
			
			ItemButton itemButton = buttonObject.GetComponent<ItemButton>();
			
			InitItem(itemButton, good);
			
			itemButton.ClickEvent += OnSelectProfile;

			// The explicit cast throws if the component is not a ProfileButton.
			_profileButtons.Add((ProfileButton) itemButton);
		}			
	}

	void InitItem(ItemButton item, VirtualGood good)
	{
		if(item == null || good == null)
		{
			return;
		}

		item.Id = good.ID;						
		item.SetLabel(good.Name);
		item.SetPicture(GetTexture("Graphics/Characters/Large/" + good.ID));
	}

	void UpdateGrid(UIGrid grid, List<ProfileButton> items)
	{
		// Re-enables the grid that Init disabled, then parents each button to it at unit scale
		// before one Reposition.
		grid.enabled = true;

		for(int i = 0; i < items.Count; i++)
		{	
			var item = items[i].gameObject;

			item.transform.position = Vector3.zero;
			item.transform.parent = grid.transform;
			item.transform.localScale = Vector3.one;
		}

		grid.Reposition();
	}

	Texture2D GetTexture(string path)
	{
		return (Texture2D) Resources.Load(path);
	}

	private void OnSelectProfile(ItemButton senderButton)
	{	
		_selectedItem = (ProfileButton) senderButton;
		ToggleScreen(ToggleUIObjects.CharacterProfile);
		slider.Switch(false);
	}

	public void OnFakeSelectProfile()
	{
		// The profile comes from the button whose click is being handled, read through
		// UIButton.current.
		_selectedItem = UIButton.current.GetComponent<ProfileButton>();
		ToggleScreen(ToggleUIObjects.CharacterProfile);
		InitChildList();
		slider.Switch(false);
	}

	void InitChildList()
	{
		// The selected Id is set as the category of both lists before they are initialized.
		traitsUI.SetCategory = _selectedItem.Id;
		skinsUI.SetCategory = _selectedItem.Id;

		traitsUI.Init();
		skinsUI.Init();

		background.mainTexture = GetTexture("Graphics/Backgrounds/" + _selectedItem.Id);
	}

	public void DisposeChildLists()
	{
		traitsUI.Dispose();
		skinsUI.Dispose();
	}
}
