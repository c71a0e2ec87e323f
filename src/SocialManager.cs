/*
 * Connects router requests to a FacebookManager. Init must run before the subscribed handlers
 * fire, since they use _facebook. A completed invite posts GetSocialInvite, which ThankYou listens
 * to, and stores FriendInvited.
 */
using Facebook.Unity;
using DataStore;
using UnityEngine;
using DataTransfer;

public class SocialManager : MonoBehaviour
{
    private FacebookManager _facebook;

    public void Init()
    {
        _facebook = new FacebookManager();
        _facebook.Init();
    }

    public void SubscribeEvents()
    {
        DataRouter.SubscribeTo(DataType.RequestSocialLogIn, LogIn);
        DataRouter.SubscribeTo(DataType.RequestSocialInvite, SendInvite);
    }

    public void LogIn()
    {
        _facebook.TryLogIn();
    }

    public void LogOut()
    {
        _facebook.TryLogOut();
    }

    private void Share()
    {
        _facebook.TryShare(Config.AppLink, "https://images.example/share.jpg");
    }

    private void SendInvite()
    {
        _facebook.TryInvite(Config.AppLink, Config.IMAGE_LINK);
        // Subscribed per invite and removed in OnInviteSent, so each request is handled once.
        _facebook.InviteSentEvent += OnInviteSent;
    }

    private void OnInviteSent(FacebookManager sender)
    {
        _facebook.InviteSentEvent -= OnInviteSent;

        DataRouter.SendData<bool>(DataType.GetSocialInvite, true);
        
        GameRoot.Storage.StoreData<SocialActionsData, SocialActionType>(SocialActionType.FriendInvited);
        GameRoot.Storage.SaveAll();
    }
}
