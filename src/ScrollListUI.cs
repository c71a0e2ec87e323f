/*
 * Base for scrolling lists of store goods. Init loads the goods for GetCategory from
 * GameRoot.Grow. On the first call it builds one ItemButton per good from the powerupItem prefab;
 * on later calls it refills the existing buttons by id. It then parents them to the grid and runs
 * InitHook. Clicking an item toggles a description window with that good's text, and Dispose
 * destroys the buttons so the next Init rebuilds them. Subclasses override the category, item
 * setup, hook and click handling.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Base class to handle UI elements that are basicly represent itemButtons list
/// </summary>
public class ScrollListUI : MonoBehaviour {

    public ItemButton powerupItem;
    public UIGrid grid;
    public UIScrollView scrollView;
    public Transform descriptionWindow;
    public UILabel descriptionLabel;
    protected List<VirtualGood> _virtualGoods;
    protected List<ItemButton> _itemButtons;
    /// <summary>
    /// Set through SetCategory; the base category ignores it and only subclass overrides read it.
    /// </summary>
    protected string _categoryName;      
    /// <summary>
    /// Item whose description is open, or null when the window is hidden.
    /// </summary>
    private ItemButton _selectedItem;


    public virtual void Init() {
        RealInit();
        UpdateGrid(grid, _itemButtons);
        InitHook();
    }
    protected virtual void InitHook() {
        HideDescription();
    }

    public string SetCategory {
        set { _categoryName = value;}
    }
    protected virtual string GetCategory {
        get { return GrowAssets.POWERUP_CATEGORY.Name; }
    }

    private void RealInit() {
        _virtualGoods = GameRoot.Grow.GetGoodsByCategory(GetCategory);
        // Null buttons means this is the first Init or the first after Dispose; the grid stays
        // disabled while building until UpdateGrid re-enables it.
        if (_itemButtons == null) {
            grid.enabled = false;
            _itemButtons = new List<ItemButton>();
            GenerateList();
            scrollView.UpdatePosition();
            grid.Reposition();
        } else {
            // Only buttons whose id matches a good are updated; new goods get no button, and
            // buttons without a matching good keep their old data.
            RefreshList();
        }
    }

    /// <summary>
    /// Blank grid layout
    /// </summary>
    private void FakeInit() {
        if (_itemButtons == null) {
            _itemButtons = new List<ItemButton>();
            for (int i = 0; i < 3; i++) {
                GameObject itemObject = Instantiate(powerupItem.gameObject);
                ItemButton button = itemObject.GetComponent<ItemButton>();
                _itemButtons.Add(button);
            }
        }
    }

    private void GenerateList() {
        for (int i = 0; i < _virtualGoods.Count; i++) {
            VirtualGood item = _virtualGoods[i];
            GameObject itemObject = Instantiate(powerupItem.gameObject);
            ItemButton button = itemObject.GetComponent<ItemButton>();
            InitItem(button, item);
            _itemButtons.Add(button);
        }
    }

    protected void RefreshList() {
        for (int i = 0; i < _itemButtons.Count; i++) {
            ItemButton button = _itemButtons[i];
            for (int j = 0; j < _virtualGoods.Count; j++) {
                VirtualGood item = _virtualGoods[j];
                if (item.ID == button.Id) {
                    InitItem(button, item);
                }
            }
        }
    }

    protected virtual void InitItem(ItemButton item, VirtualGood good) {
        if (item == null || good == null) {
            return;
        }
        // The cast requires PowerUpListItem buttons, so subclasses using other button types
        // override InitItem.
        PowerUpListItem listItem = (PowerUpListItem) item;
        listItem.Id = good.ID;        
        listItem.SetLabel(good.Name);
        listItem.SetIcon(good.Name);
        listItem.Cost = good.PurchaseType.GetPrice();
        // Removing before adding leaves exactly one handler, even after repeated refreshes.
        listItem.ClickEvent -= OnItemClick;
        listItem.ClickEvent += OnItemClick;
    }


    private void UpdateGrid(UIGrid grid, List<ItemButton> items) {
        grid.enabled = true; 
        for (int i = 0; i < items.Count; i++) {
            GameObject item = items[i].gameObject;
            // The position is reset before reparenting, and grid.Reposition below lays the items
            // out.
            item.transform.position = Vector3.zero;
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
        }
        grid.Reposition();
    }

    protected virtual void OnItemClick(ItemButton senderItem) {
        // A second click on the open item hides it; a click whose id matches no good changes
        // nothing.
        if (senderItem == _selectedItem) {
            HideDescription();
        } else {
            for (int i = 0; i < _virtualGoods.Count; i++) {
                VirtualGood item = _virtualGoods[i];
                if (item.ID == senderItem.Id) {
                    descriptionWindow.gameObject.SetActive(true);
                    descriptionLabel.text = item.Description;
                    _selectedItem = senderItem;
                }
            }
        }
    }

    private void HideDescription() {
        descriptionWindow.gameObject.SetActive(false);
        _selectedItem = null;
    }

    public virtual void Dispose() {
        if (_itemButtons != null) {
            int listSize = _itemButtons.Count;
            for (int i = 0; i < listSize; i++) {
                // Always takes index 0 because Remove shifts the list, and the loop runs for the
                // original count.
                PowerUpListItem item = (PowerUpListItem)_itemButtons[0];
                item.ClickEvent -= OnItemClick;
                Destroy(item.gameObject);
                Destroy(item.transform);
                Destroy(item.gameObject);
                _itemButtons.Remove(item);
            }
        }
        _itemButtons = null;
    }
}
