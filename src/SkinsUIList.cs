/*
 * Lists skin goods for the category given by SKINS_CATEGORY_PREFIX plus _categoryName. Skins
 * unlock only once the stored social actions include FriendInvited. Until then, clicks send
 * RequestSocialInvite and the list listens for SocialActionsStorageUpdated, re-checking and
 * refreshing its items when that fires. Once unlocked, a click selects the skin on the equipable
 * good whose id equals the category name.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class SkinsUIList : ScrollListUI {

    private bool _friendInvited;

    public override void Init() {
        // Runs before base.Init so InitItem sees the current _friendInvited value.
        CheckSocialActions();
        base.Init();
    }

    protected override string GetCategory {
        get { return Prefs.SKINS_CATEGORY_PREFIX + _categoryName; }
    }

    protected override void InitItem(ItemButton item, VirtualGood good) {
        if (item == null || good == null) {
            return;
        }
        SkinButton skinItem = (SkinButton) item;
        skinItem.Id = good.ID;
        skinItem.SetLabel(good.Name);
        // The large character picture is loaded from a resource path ending in the good's id.
        skinItem.SetPicture(ToolBox.GetTextureResource("Graphics/Characters/Large/" + good.ID));
        skinItem.ClickEvent -= OnItemClick;
        skinItem.ClickEvent += OnItemClick;

        skinItem.SwitchAvailability(_friendInvited);
    }

    private void OnSocialActionUpdate() {        
        CheckSocialActions();
        RefreshList();
    }

    protected override void OnItemClick(ItemButton senderItem) {
        if (_friendInvited) {
            SelectItem(senderItem.Id);
        } else {
            DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.RequestSocialInvite, true);
        }
    }

    private void SelectItem(string id) {
        GameRoot.Equipable.goods.Find(good => good.id == _categoryName).SelectSkin(id);
    }

    /// <summary>
    /// An empty override, so this list never forces the description window hidden.
    /// </summary>
    protected override void InitHook() {
    }

    private void CheckSocialActions() {
        List<SocialActionType> actions = GameRoot.Storage.GetGameData<DataStore.SocialActionsData, List<SocialActionType>>();
        // Once the invite is recorded the update listener is removed; otherwise it is subscribed,
        // which happens on each Init while still locked.
        if (actions.Contains(SocialActionType.FriendInvited)) {
            _friendInvited = true;
            DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.SocialActionsStorageUpdated, OnSocialActionUpdate);            
        } else {
            _friendInvited = false;
            DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.SocialActionsStorageUpdated, OnSocialActionUpdate);            
        }
    }

    public override void Dispose() {
        if (_itemButtons != null) {
            int listSize = _itemButtons.Count;
            for (int i = 0; i < listSize; i++) {
                ItemButton item = _itemButtons[0];
                item.ClickEvent -= OnItemClick;
                Destroy(item.gameObject);
                Destroy(item.transform);
                Destroy(item.gameObject);
                _itemButtons.Remove(item);
            }
        }
        _itemButtons = null;
        // Also drops the social update subscription so a disposed list stops refreshing.
        DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.SocialActionsStorageUpdated, OnSocialActionUpdate);
    }
}
