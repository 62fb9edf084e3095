/*
 * Wraps the Facebook SDK for login, sharing and invites; FB.Init has to run before the other FB
 * calls. A login that isn't cancelled passes the user's id and name to the login manager as a
 * facebook sign-in, and a share that isn't cancelled pays the share reward.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class FacebookLogin : MonoBehaviour
{
    public string shareUrl = "https://play.google.com/store/apps/details?id=com.example.game";

    public void Init()
    {
        FB.Init();
    }

    public void LoginFb()
    {
        FB.LogIn(result =>
        {
            if (result.Cancelled)
            {
                Debug.Log("Facebook login cancelled");
            }
            else
            {
                MngHome.mng.login.SignIn(TypeLogin.facebook, result.UserId, result.UserName);
            }
        });
    }

    public void ShareLink()
    {
        FB.ShareLink(new Uri(shareUrl), "Check out this game", result =>
        {
            if (!result.Cancelled)
            {
                MngHome.mng.login.PayShare();
            }
        });
    }

    public void Invite()
    {
        FB.AppRequest("Come and play this game with me!");
    }
}
