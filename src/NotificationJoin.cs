using System;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A join request on the Warning panel: its number and the player who asks.
/// </summary>
public class NotificationJoin : MonoBehaviour
{
    public Text stt;
    public Text nickName;
    private string notification;

    public void Add(string notification)
    {
        this.notification = notification;
        string[] parts = notification.Split('_');
        // The name runs between the id and the kind, and may hold underscores of its own.
        nickName.text = string.Join("_", parts, 1, parts.Length - 2);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The player joins the clan: the clan stores its new member, the request is removed, and the player's
    /// record takes the clan's id.
    /// </summary>
    public void Accept()
    {
        ClanController clan = MngHome.mng.clan;
        Array.Resize(ref clan.infoClans.member, clan.infoClans.member.Length + 1);
        clan.infoClans.member[clan.infoClans.member.Length - 1] = notification;
        clan.UpdateDataClan();
        clan.infoUser.notification = Array.FindAll(clan.infoUser.notification, n => n != notification);
        clan.UpdateDataUser(clan.infoUser);
        string[] parts = notification.Split('_');
        App42API.BuildStorageService().FindDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", parts[0] + "_" + parts[parts.Length - 1], new UnityFindUserNotification());
        gameObject.SetActive(false);
    }
}
