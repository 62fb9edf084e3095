using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;

public enum TypeLogin { none, facebook, twitter }

/// <summary>
/// The signed-in identity: id is the sign-in id, idType the id with its service ("_f" or "_t").
/// </summary>
public class LoginController : MonoBehaviour
{
    public FacebookLogin fb;
    public TwitterLogin twitter;
    [HideInInspector]
    public TypeLogin type = TypeLogin.none;
    [HideInInspector]
    public string id = string.Empty, idType = string.Empty, nickName = string.Empty;

    /// <summary>
    /// A sign-in looks the player up: a stored profile is loaded, a new player gets one.
    /// </summary>
    public void SignIn(TypeLogin type, string id, string nickName)
    {
        this.type = type;
        this.id = id;
        this.nickName = nickName;
        idType = id + (type == TypeLogin.facebook ? "_f" : "_t");
        MngHome.mng.clan.isLoadData = true;
        App42API.BuildStorageService().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", idType, new UnityCheckUserExist(type == TypeLogin.facebook));
        MngHome.mng.chat.Connect(id + "_" + nickName + "_" + (type == TypeLogin.facebook ? "f" : "t"));
        ShowUser();
        if (MngHome.mng.home != null)
        {
            MngHome.mng.home.Login();
        }
    }

    /// <summary>
    /// Shows the profile's name, avatar and coins on the Home screen.
    /// </summary>
    public void ShowUser()
    {
        SaveValue.nickName = MngHome.mng.clan.infoUser.nickName;
        if (MngHome.mng.home != null)
        {
            MngHome.mng.home.nickName.text = SaveValue.nickName;
            MngHome.mng.home.coinProfile.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
        }
        StartCoroutine(WaitAvata(MngHome.mng.clan.infoUser.avata));
    }

    IEnumerator WaitAvata(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        SaveValue.avata = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        if (MngHome.mng.home != null)
        {
            MngHome.mng.home.avata.sprite = SaveValue.avata;
        }
    }

    /// <summary>
    /// A finished share from a run's reward button pays the run's coinReward to the cloud profile; a share from
    /// the Home screen, where no run's UI is left, pays nothing.
    /// </summary>
    public void PayShare()
    {
        if (MngPlay.mng.ui != null)
        {
            MngHome.mng.clan.infoUser.coin += MngPlay.mng.ui.coinReward;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
    }

    public void Logout()
    {
        MngHome.mng.chat.Disconnect();
        type = TypeLogin.none;
        id = idType = nickName = string.Empty;
        SaveValue.nickName = string.Empty;
        SaveValue.avata = null;
    }
}
