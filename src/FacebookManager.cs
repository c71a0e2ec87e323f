/*
 * Wraps Facebook SDK calls for initialization, login, sharing, invites and a score query, logging
 * each callback's outcome. Login has two steps: the read-permission callback, whatever its result,
 * starts a publish-permission request. A completed invite raises InviteSentEvent, which
 * SocialManager uses to record the invite.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookManager
{
    public delegate void SocialDelegate(FacebookManager sender);
    public event SocialDelegate InviteSentEvent;

    public void Init()
    {
        // FB.Init completes asynchronously; InitCallback only logs whether initialization
        // finished.
        FB.Init(InitCallback);
    }

    private void InitCallback()
    {
        LogMessage("initialize = " + FB.IsInitialized.ToString());
    }

    public void TryLogIn()
    {
        List<string> permissionsList = new List<string>()
        {
            "public_profile",
            "email",
            "user_friends",
            "user_posts",
            "user_games_activity"
        };

        FB.LogInWithReadPermissions(permissionsList, OnLogin);
    }

    public void TryLogInPublish()
    {
        List<string> permissionsList = new List<string>()
        {
            "publish_actions",
            "publish_pages"
        };

        FB.LogInWithPublishPermissions(permissionsList, OnLoginPublish);
    }

    public void TryLogOut()
    {
        LogMessage("TryLogOut ...");
        FB.LogOut();
    }

    public void TryShare(string urlApp = "https://app.example/invite", string urlImage = "https://images.example/share.jpg")
    {
        FB.ShareLink(
            new System.Uri(urlApp),
            "My sharing title",
            "I try to share link from facebook",
            new System.Uri(urlImage),
            OnShare);
    }

    /// <summary>
    /// The optional callback runs after OnAppInvite, so InviteSentEvent handlers fire before it.
    /// </summary>
    public void TryInvite(string urlApp = "https://app.example/invite", string urlImage = "https://images.example/share.jpg", System.Action callback = null)
    {
        FB.Mobile.AppInvite(
            new System.Uri(urlApp),
            new System.Uri(urlImage),
        result => { OnAppInvite(result); if (callback != null) callback(); });
    }

    public void RequestScores()
    {
        // Requests app scores from the Graph API; ScoresCallback does nothing with the response.
        FB.API("/app/scores?fields = score, user.limit(5)", HttpMethod.GET, ScoresCallback);
    }

    private void ScoresCallback(IGraphResult result)
    {
    }

    private void OnLogin(ILoginResult result)
    {
        LogMessage("Log in = " + FB.IsLoggedIn.ToString());
        // Starts the publish-permission login after every read-permission result, success or not.
        TryLogInPublish();
    }

    private void OnLoginPublish(ILoginResult result)
    {
        LogMessage("Log in with publishing rights = " + FB.IsLoggedIn.ToString());
    }

    private void OnLogOut(ILoginResult result)
    {
        LogMessage("Log out = " + FB.IsLoggedIn.ToString());
    }

    private void OnShare(IShareResult result)
    {
        LogMessage("OnShare = " + result.RawResult);
    }

    private void OnAppInvite(IAppInviteResult result)
    {
        LogMessage("OnRequest = " + result.RawResult);
        // Raised for every invite callback, since the result is only logged, not inspected.
        SendInviteEvent();
    }

    private void LogMessage(string message)
    {
        Debug.Log(this + " > " + message);
    }

    protected virtual void SendInviteEvent()
    {
        // Copying the delegate to a local keeps a subscriber that is removed between the null
        // check and the call from causing a null invocation.
        SocialDelegate handler = InviteSentEvent;
        if (handler != null)
        {
            handler(this);
        }
    }
}
