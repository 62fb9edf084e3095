/*
 * Keeps the signed-in player's profile and clan in step with the App42 storage service. Each
 * public method sends one storage or avatar request and hands the answer to a callback object, so
 * it returns before any data arrives, and results take effect only in those callbacks. infoUser
 * and infoClans are the shared state: user requests read or write infoUser, clan requests key on
 * infoUser.idClan or infoClans, and SetClan fills infoClans before its name is looked up. The one
 * callback written here, UnityAddNotification, reads a stored user document, appends the request
 * name once and writes the document back.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.avatar;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;

/// <summary>
/// The signed-in player's cloud profile and clan, kept in the App42 storage.
/// </summary>
public class ClanController : MonoBehaviour
{
    /// <summary>
    /// GetDataUser passes this very object to UnityGetInfoUser; Feedback sends its id and the clan
    /// lookups send its idClan.
    /// </summary>
    public InfoUser infoUser = new InfoUser();
    public InfoClans infoClans = new InfoClans(string.Empty);
    public ElementClan temp;
    public ElementClan[] list;
    /// <summary>
    /// Pixel height of one clan row; ResizeContent makes the list rows × heightRow tall, so 4 rows
    /// give 440.
    /// </summary>
    public float heightRow = 110f;
    [HideInInspector]
    public bool checkSearch;
    [HideInInspector]
    public bool isLoadData;

    StorageService Storage()
    {
        return App42API.BuildStorageService();
    }

    //User
    public void GetDataUser(string id)
    {
        isLoadData = true;
        // Matches the id field exactly; the answer, or a not-found error, goes to UnityGetInfoUser
        // together with infoUser.
        Storage().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", id, new UnityGetInfoUser(infoUser));
    }

    public void SetDataUser()
    {
        // Adds infoUser as a new document without looking for one with the same id; UpdateDataUser
        // is the call that replaces a stored profile.
        Storage().InsertJSONDocument(Constants.databaseKey, Constants.collectionUserKey, JsonUtility.ToJson(infoUser), new UnityApp42Cb());
    }

    public void UpdateDataUser(InfoUser info)
    {
        // The document to replace is chosen by info.id, which need not be the signed-in player's
        // id, and the whole of info is written over it.
        Storage().UpdateDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", info.id, JsonUtility.ToJson(info), new UnityApp42Cb());
    }

    public void SearchUser(string key)
    {
        // A LIKE query on nickName; the matches go to UnitySearchUser.
        Storage().FindDocumentsByQuery(Constants.databaseKey, Constants.collectionUserKey, QueryBuilder.Build("nickName", key, Operator.LIKE), new UnitySearchUser());
    }

    public void Feedback(string content)
    {
        Storage().InsertJSONDocument(Constants.databaseKey, Constants.collectionFeedbackKey, JsonUtility.ToJson(new FeedbackContent { id = infoUser.id, content = content }), new UnityApp42Cb());
    }

    //Clan
    public void GetDataClan()
    {
        // GetDataClan and ShowClan send the same lookup by infoUser.idClan and differ only in the
        // callback that receives the clan.
        Storage().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionClansKey, "id", infoUser.idClan, new UnityGetDataClanAuto());
    }

    public void ShowClan()
    {
        Storage().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionClansKey, "id", infoUser.idClan, new UnityGetDataClan());
    }

    public void GetClans()
    {
        checkSearch = false;
        // Asks for at most 10 clan documents, starting at offset 0.
        Storage().FindAllDocuments(Constants.databaseKey, Constants.collectionClansKey, 10, 0, new UnityGetClans());
    }

    public void SearchClan(string key)
    {
        Storage().FindDocumentsByQuery(Constants.databaseKey, Constants.collectionClansKey, QueryBuilder.Build("name", key, Operator.LIKE), new UnitySearchClan());
    }

    public void ResizeContent(float rows)
    {
        MngHome.mng.home.contentClans.sizeDelta = new Vector2(MngHome.mng.home.contentClans.sizeDelta.x, rows * heightRow);
    }

    /// <summary>
    /// Builds the clan from the create form, then asks whether its name is taken.
    /// </summary>
    public void SetClan()
    {
        Home home = MngHome.mng.home;
        infoClans = new InfoClans(MngHome.mng.login.idType);
        infoClans.name = home.nameCreateClan.text;
        infoClans.description = home.descriptionCreateClan.text;
        infoClans.type = home.typeClanValue;
        infoClans.minimumTrophies = home.minimumTrophiesValue;
        // The creator is the first and only member; Join later takes member[0] as the clan's
        // creator.
        infoClans.member = new string[] { MngHome.mng.chat.userName };
        // The clan is not stored here; the answer to this lookup by name goes to
        // UnityCheckClansExist.
        Storage().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionClansKey, "name", infoClans.name, new UnityCheckClansExist());
    }

    public void SetAvataClan(string name)
    {
        // The chosen symbol's texture, or null when that texture is not a Texture2D.
        Texture2D symbol = MngHome.mng.home.symbolCreateClan[MngHome.mng.home.indexSymbol].texture as Texture2D;
        // In the null case an empty image is uploaded; name serves as both the avatar name and its
        // description.
        App42API.BuildAvatarService().CreateAvatar(name, MngHome.mng.login.idType, symbol != null ? symbol.bytes : new byte[0], name, new UnityCreateAvataClan());
    }

    public void SetDataClan()
    {
        Storage().InsertJSONDocument(Constants.databaseKey, Constants.collectionClansKey, JsonUtility.ToJson(infoClans), new UnityApp42Cb());
    }

    public void UpdateDataClan()
    {
        // Writes infoClans over the stored clan whose id equals infoClans.id.
        Storage().UpdateDocumentByKeyValue(Constants.databaseKey, Constants.collectionClansKey, "id", infoClans.id, JsonUtility.ToJson(infoClans), new UnityApp42Cb());
    }

    /// <summary>
    /// Asks the creator of a clan to let the player in: the request goes into the creator's notifications and
    /// the creator is told by private chat.
    /// </summary>
    public void Join(InfoClans clan)
    {
        // member[0] is taken as the creator, so a clan with no members throws here; the name sent
        // as the request is the player's chat user name.
        Storage().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", clan.id, new UnityAddNotification(clan.member[0], MngHome.mng.chat.userName));
    }

    /// <summary>
    /// Serializable so that JsonUtility writes its public id and content fields.
    /// </summary>
    [Serializable]
    class FeedbackContent
    {
        public string id;
        public string content;
    }
}

/// <summary>
/// Adds a join request to the creator's stored notifications, then tells the creator.
/// </summary>
public class UnityAddNotification : App42CallBack
{
    /// <summary>
    /// creator is handed to the update's callback; request is the name added to the notifications.
    /// </summary>
    private string creator, request;

    public UnityAddNotification(string creator, string request)
    {
        this.creator = creator;
        this.request = request;
    }

    public void OnSuccess(object response)
    {
        // Only the first document found is used.
        InfoUser info = JsonUtility.FromJson<InfoUser>(((Storage)response).GetJsonDocList()[0].GetJsonDoc());
        // The request is added once: with notifications ["a"] and request "b" the array becomes
        // ["a","b"], while a second "b" leaves it unchanged, yet the document is still written and
        // the message still shown. A null notifications array makes Array.IndexOf throw.
        if (Array.IndexOf(info.notification, request) < 0)
        {
            Array.Resize(ref info.notification, info.notification.Length + 1);
            info.notification[info.notification.Length - 1] = request;
        }
        // Writes the whole updated profile back over the document with the same id.
        App42API.BuildStorageService().UpdateDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", info.id, JsonUtility.ToJson(info), new UnityApp42Cb(creator));
        // Shown as soon as the update is sent, before its callback reports.
        MngHome.mng.home.ShowMessage("Request sent!", new Vector2(-184, 195));
    }

    /// <summary>
    /// Errors, a missing user document included, are dropped without a message.
    /// </summary>
    public void OnException(Exception e)
    {
    }
}
