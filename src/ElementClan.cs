/*
 * One row of the clan list. GetInfo copies a clan into the row's texts, shows the row and loads
 * the clan's avatar image by coroutine. Show swaps the main clan scroll for the member scroll and
 * lists the members, reusing rows already under the content. Join sends a join request only for a
 * signed-in player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the clan list, and (as clan.temp) the clan whose members are shown.
/// </summary>
public class ElementClan : MonoBehaviour
{
    public InfoClans info;
    public Text nameClan, members, type, minimumTrophies;
    public Image avata;
    public Text memberRow;
    public float heightMember = 80f;

    public void GetInfo(InfoClans info)
    {
        this.info = info;
        nameClan.text = info.name;
        members.text = info.member.Length.ToString();
        type.text = info.type;
        minimumTrophies.text = info.minimumTrophies;
        // The row is activated before the coroutine starts, since Unity does not start a coroutine
        // on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(WaitAvata(info.avata));
    }

    IEnumerator WaitAvata(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        avata.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Lists the members, by name, under Home.contentMemberClans.
    /// </summary>
    public void Show()
    {
        RectTransform content = MngHome.mng.home.contentMemberClans;
        MngHome.mng.home.scrollMainClans.SetActive(false);
        MngHome.mng.home.scrollMemberClans.SetActive(true);
        // Every row is hidden first, so rows left over from a larger clan stay hidden.
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < info.member.Length; i++)
        {
            // Row i reuses child i when there is one and is instantiated from memberRow otherwise.
            Text row = i < content.childCount ? content.GetChild(i).GetComponent<Text>() : Instantiate(memberRow, Vector3.zero, Quaternion.Euler(0, 0, 0));
            row.transform.SetParent(content);
            row.transform.localPosition = new Vector3(0, -heightMember * i, 0);
            string[] parts = info.member[i].Split('_');
            // Shows the parts between the first and last '_': "x_Ann_Lee_7" gives "1. Ann_Lee"; a
            // name with one '_' gives an empty name, and one without '_' makes string.Join throw.
            row.text = (i + 1) + ". " + string.Join("_", parts, 1, parts.Length - 2);
            row.gameObject.SetActive(true);
        }
        // Content height is heightMember per member, so 5 members give 400.
        content.sizeDelta = new Vector2(content.sizeDelta.x, heightMember * info.member.Length);
    }

    public void Join()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            MngHome.mng.home.ShowMessage("You need to login!", new Vector2(-184, 195));
            return;
        }
        MngHome.mng.clan.Join(info);
    }
}
