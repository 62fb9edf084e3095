/*
 * Wraps the Twitter kit the way FacebookLogin wraps Facebook: a login passes the user's id and
 * name to SignIn as a twitter sign-in, and a failure is only logged. Compose's first callback pays
 * the share reward and its second only logs.
 */
using TwitterKit;
using UnityEngine;

public class TwitterLogin : MonoBehaviour
{
    public string shareUrl = "https://play.google.com/store/apps/details?id=com.example.game";

    public void Init()
    {
        Twitter.Init();
    }

    public void Login()
    {
        Twitter.LogIn(result => MngHome.mng.login.SignIn(TypeLogin.twitter, result.UserId, result.UserName), error => Debug.Log("Twitter login failed: " + error));
    }

    public void Share()
    {
        Twitter.Compose("Check out this game " + shareUrl, () => MngHome.mng.login.PayShare(), () => Debug.Log("Twitter post cancelled"));
    }
}
