using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;

/// <summary>
/// The managers that live across scenes. The first instance is kept; a second one, made when the Home scene
/// loads again, removes its own object.
/// </summary>
public class MngHome : MonoBehaviour
{
    public static MngHome mng;
    public static int colorBg;
    public static float zoomIndex = 1;

    public Home home;
    public Ads ads;
    public LoginController login;
    public ClanController clan;
    public RankController rank;
    public ChatController chat;
    public SoundHome sound;
    public Purchaser purchaser;
    public WebView webView;

    private void Awake()
    {
        if (mng != null)
        {
            Destroy(gameObject);
            return;
        }
        mng = this;
        DontDestroyOnLoad(gameObject);
        App42API.Initialize(Constants.apiKeyCloudAPI, Constants.secretKeyCloudAPI);
    }

    /// <summary>
    /// Back on the Home screen, the mode panel of the last run comes up again.
    /// </summary>
    public void ExitToMode()
    {
        StartCoroutine(WaitHome((MngLevel.infinite ? 2 : 0) + (MngLevel.isTilt ? 1 : 0)));
    }

    IEnumerator WaitHome(int mode)
    {
        while (home == null)
        {
            yield return null;
        }
        home.Mode();
        home.SelectMode(mode);
    }
}
