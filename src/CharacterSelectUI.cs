/*
 * Builds a horizontally scrolling list of character buttons from GameRoot.Equipable.goods and
 * keeps one of them centered and selected. Init must run first: it shifts the panel center by
 * centerOffset, sets the two border points, hooks UpdateCentralItem to the scroll view's
 * drag-finished event and then calls InitButtons. InitButtons reuses or instantiates buttons, lays
 * them out on the grid and, once the grid repositions, centers the button of the currently
 * equipped character. After each drag one button is centered, clicked and asked to send its data,
 * and routed CharacterSelected data updates the name label.
 */
using UnityEngine;
using DataTransfer;
using Soomla.Store;
using System.Collections.Generic;

public class CharacterSelectUI : WorldUI 
{
	public UILabel selectedCharacterLabel;
	public UIScrollView scrollView;
	public Vector3 centerOffset;
	/// <summary>
	/// Half-width of the central zone; with a panel center x of 0 and a range of 0.2, the borders
	/// sit at x = -0.2 and x = 0.2.
	/// </summary>
	public float xAxisRange;

	List<CharacterGoodsInfo> _characters;

	List<GameObject> _characterButtons = new List<GameObject>();
	/// <summary>
	/// Left and right edges of the central zone at panel-center height, filled by Init and read by
	/// UpdateCentralItem.
	/// </summary>
	Vector3[] _borders;
	GameObject _selectedButton;

	/// <summary>
	/// Starts at zero, so after one Init call it equals centerOffset.
	/// </summary>
	Vector3 _panelCenter = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
	}

	public void Init()
	{
		_panelCenter += centerOffset;

		_borders = new Vector3[2];
		_borders[0] = new Vector3( _panelCenter.x - xAxisRange, _panelCenter.y, 0);
		_borders[1] = new Vector3(_panelCenter.x + xAxisRange,  _panelCenter.y, 0);

		scrollView.onDragFinished += UpdateCentralItem;
		grid.enabled = false;
		if(_characterButtons == null)
		{
			_characterButtons = new List<GameObject>();
		}
		InitButtons();
	}

	void UpdateCentralItem()
	{
		// Index 0 is read next, so an empty list must return here.
		if(_characterButtons.Count == 0)
		{
			return; 
		}

		var centered = _characterButtons[0].transform;

		// The first button in list order whose x lies strictly between the borders is centered at
		// once; otherwise the candidate is replaced by any button lying nearer the panel center
		// than the candidate. With the candidate at x = -2, a button at x = 1 and the center at 0,
		// the distances are 3 and 1, so that button becomes the candidate.
		for(int i = 0; i < _characterButtons.Count; i++)
		{
			var button = _characterButtons[i];

			if(button.transform.position.x > _borders[0].x && 
				button.transform.position.x < _borders[1].x)
			{
				CenterOn(button.transform);

				return;
			}

			if(Vector3.Distance(centered.position, button.transform.position) > Vector3.Distance(_panelCenter, button.transform.position))
			{
				centered = button.transform;
			}
		}

		CenterOn(centered);
	}

	/// <summary>
	/// Scrolls the item to the middle, fires its click, then has it send its character data.
	/// </summary>
	void CenterOn(Transform item)
	{	
		scrollView.GetComponent<UICenterOnChild>().CenterOn(item);
		item.GetComponent<UICenterOnClick>().InvokeClick();
		item.GetComponent<SelectCharacterButton>().SendData();
	}

	protected override void InitButtons()
	{	
		_characters = GameRoot.Equipable.goods;

		// Subscribes again on every InitButtons call.
		DataRouter.SubscribeTo(DataType.CharacterSelected, OnCharacterSelect);

		for(int i = 0; i < _characters.Count; i++)
		{			
			CharacterGoodsInfo good = _characters[i];
			GameObject button = null;
			SelectCharacterButton buttonScript = null;

			// Buttons left from an earlier call are reused by index; only missing ones are
			// instantiated.
			if(i < _characterButtons.Count){
				button = _characterButtons[i];
			}
			else{
				button = Instantiate(buttonPrefab);
			}			

			buttonScript = button.GetComponent<SelectCharacterButton>();
			
			buttonScript.SetLabel(good.name);
			buttonScript.SetId(good.id);
			buttonScript.SetPicture(GetTexture("Graphics/Characters/Medium/" + good.id));
			buttonScript.Switch(true);

			button.transform.parent = grid.transform;
			// Position is reset here; the grid layout places each button.
			button.transform.position = Vector3.zero;

			// Marks the button of the equipped character so it can be centered after layout.
			if(good.id == GameRoot.Grow.avatarManager.GetGoodId){

				buttonScript.Select();
				selectedCharacterLabel.text = good.name;
				_selectedButton = button;
			}

			if(!_characterButtons.Contains(button)){
				_characterButtons.Add(button);
			}
		}

		int cachedCount = _characterButtons.Count;
		int showCount = _characters.Count;

		// Removes surplus cached buttons, always at index showCount because each removal shifts
		// the rest down; with 5 cached and 3 characters, index 3 is removed twice.
		for(int i = _characters.Count; i < cachedCount; i++)
		{
			var hiddenButton = _characterButtons[showCount];
			_characterButtons.Remove(hiddenButton);
			Destroy(hiddenButton);
		}

		UpdateGrid(grid, _characterButtons);

		if(_selectedButton != null)
		{
			// Centering waits for the grid's reposition so it uses the laid-out position.
			grid.onReposition += CenterOnSelected;
		}
	}

	void CenterOnSelected()
	{
		scrollView.GetComponent<UICenterOnChild>().CenterOn(_selectedButton.transform);
		_selectedButton.GetComponent<UICenterOnClick>().InvokeClick();
	}

	void OnCharacterSelect()
	{
		for(int i = 0; i < _characters.Count; i++)
		{			
			CharacterGoodsInfo good = _characters[i];
			
			// Sets the label to the name of the good whose id matches the routed id; with no match
			// the label is left as it was.
			if(good.id == DataRouter.GetData<string>(DataType.CharacterSelected)){
				
				selectedCharacterLabel.text = good.name;
			}
		}
	}

	Texture2D GetTexture(string path)
	{
		return (Texture2D) Resources.Load(path);
	}

	/// <summary>
	/// Scene-view markers: a sphere at the scroll view's bounds center plus centerOffset, and a
	/// 0.6-unit vertical tick at each border.
	/// </summary>
	void OnDrawGizmos()
	{
		Vector3 left = Vector3.zero;
		Vector3 leftUp = Vector3.zero;
		Vector3 leftDwn = Vector3.zero;
		Vector3 right = Vector3.zero;
		Vector3 rightUp = Vector3.zero;
		Vector3 rightDwn = Vector3.zero;

		Vector3 center = scrollView.bounds.center;
		center += centerOffset;

		left.x = center.x - xAxisRange;
		left.y = center.y;

		leftUp = new Vector3(left.x, left.y + 0.3f);
		leftDwn = new Vector3(left.x, left.y - 0.3f);

		right.x = center.x + xAxisRange;
		right.y = center.y;

		rightUp = new Vector3(right.x, right.y + 0.3f);
		rightDwn = new Vector3(right.x, right.y - 0.3f);

		Gizmos.DrawSphere(center, 0.05f);

		Gizmos.DrawLine(leftUp,  leftDwn);
		Gizmos.DrawLine(rightUp, rightDwn);
	}
}
