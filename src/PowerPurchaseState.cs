/*
 * Holds the game on a purchase confirmation for one power-up. The constructor subscribes to
 * DataRouter purchase events, remembers the good id and shows the confirmation pop-up. Accepting
 * buys the good and logs it. Every other event, PurchaseSuccess included, goes to
 * OnPurchaseDecline, which unsubscribes and builds a fresh power selection that UpdateState then
 * returns.
 */
using System.Collections.Generic;
using DataTransfer;
using Soomla.Store;
using UnityEngine;

public class PowerPurchaseState : LevelState
{
    private string _purchasedItemId;

    public PowerPurchaseState(GameManager gameManager, string goodId) : base(gameManager)
    {
        DataRouter.SubscribeTo(DataType.PurchaseSuccess, OnPurchaseDecline);
        DataRouter.SubscribeTo(DataType.PurchaseFail, OnPurchaseDecline);
        DataRouter.SubscribeTo(DataType.PurchaseAccepted, OnPurchaseAccept);
        DataRouter.SubscribeTo(DataType.PurchaseDeclined, OnPurchaseDecline);

        _purchasedItemId = goodId;

        _gameManager.ui.gameScreen.ShowConfirmationPopUp();
    }

    /// <summary>
    /// Buys the good and sends analytics but leaves _state unchanged; the state changes only when a
    /// later purchase event reaches OnPurchaseDecline.
    /// </summary>
    private void OnPurchaseAccept()
    {
        GameRoot.Grow.BuyGood(_purchasedItemId);
        SendAnalytics(GameRoot.Grow.Instance.GetItemById(_purchasedItemId).Name);
    }

    private void OnPurchaseFail()
    {
        OnPurchaseDecline();
    }

    /// <summary>
    /// Unsubscribing first means no further purchase event reaches this instance once it has handed
    /// over to the new power selection.
    /// </summary>
    private void OnPurchaseDecline()
    {
        this.Dispose();
        
        _state = new PowerSelectState(_gameManager.player, _gameManager);
        _state.Initialize();
    }

    private void SendAnalytics(string itemName)
    {
        string key = DataType.PowerBought.ToString();

        Dictionary<string, object> parametersOne = new Dictionary<string, object>();
        parametersOne.Add(Prefs.POWER_ID, itemName);
        AnalyticsManager.SendEvent(key, parametersOne, true);

        Dictionary<string, object> parametersTwo = new Dictionary<string, object>();
        parametersTwo.Add(Prefs.POWER_ID, itemName);
        AnalyticsManager.SendEvent(key, parametersTwo, false);
    }

    public override void Initialize()
    {
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    public override LevelState UpdateState(GameManager gameManager)
    {
        return _state;
    }

    /// <summary>
    /// Removes the same four handler pairs that the constructor added.
    /// </summary>
    protected override void Dispose()
    {
        DataRouter.UnsubscribeFrom(DataType.PurchaseSuccess, OnPurchaseDecline);
        DataRouter.UnsubscribeFrom(DataType.PurchaseFail, OnPurchaseDecline);
        DataRouter.UnsubscribeFrom(DataType.PurchaseAccepted, OnPurchaseAccept);
        DataRouter.UnsubscribeFrom(DataType.PurchaseDeclined, OnPurchaseDecline);
    }
}
