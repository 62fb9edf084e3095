/*
 * One chat row: it files a message into the world or clan chat store, shows its text with the
 * first link underlined and clickable, sizes its bubble to the text, and loads the sender's
 * avatar. The sender string is an id, a name and a kind joined by underscores. The avatar comes
 * from the chat manager's cache when FindIndex finds it; otherwise it is downloaded for kinds "f"
 * and "t" and added to that cache. OnEnable repeats the avatar lookup each time the row is enabled
 * with a sender set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ElementChat : MonoBehaviour
{
    public Image fream, avata;
    public TextMeshProUGUI text;
    public RectTransform rect, top, bottom;
    /// <summary>
    /// Empty means no avatar is looked up when the row is enabled.
    /// </summary>
    public string sender=string.Empty;
    private void OnEnable()
    {
        if (sender != string.Empty)
        {
            GetAvatar();
        }
    }

    public void GetAvatar()
    {
        // The sender must hold an underscore, or the split throws. The id runs to the first one and
        // the kind follows the last, so a name may hold underscores of its own.
        string[] result = sender.Split('_');
        // Example: "123_a_b_t" splits into 123, a, b, t and is rebuilt as 123, "a_b", t. A
        // two-part sender such as "123_f" gives Join a count of 0, so the name is empty.
        result = new string[] { result[0], string.Join("_", result, 1, result.Length - 2), result[result.Length - 1] };
        // The cache key is id and kind only, with the name left out, so a sender whose name
        // changes still matches.
        int index = MngHome.mng.chat.FindIndex(result[0] + "_" + result[2],true);
        if (index >= 0)
        {
            avata.sprite = MngHome.mng.chat.listAvata[index].sprite;
        }
        else
        {
            // Unity cannot start a coroutine on an inactive object, so an inactive row skips the
            // download. It tries again on its next OnEnable.
            if (gameObject.activeInHierarchy)
            {
                // Kinds other than "f" and "t" keep whatever avatar sprite the row already has.
                if (result[2] == "f")
                {
                    StartCoroutine(WaitGetAvata("http://graph.facebook.com/" + result[0] + "/picture", result[0] + "_" + result[2]));
                }
                else if (result[2] == "t")
                {
                    StartCoroutine(WaitGetAvata("https://twitter.com/" + result[1] + "/profile_image?size=original", result[0] + "_" + result[2]));
                }
            }
        }

    }
    /// <summary>
    /// The WWW is disposed by the using declaration when the coroutine ends.
    /// </summary>
    IEnumerator WaitGetAvata(string url, string id)
    {
        using WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the row's avatar and caches nothing.
        if (!string.IsNullOrEmpty(www.error)) yield break;
        // The sprite spans the whole downloaded texture, with its pivot at the centre.
        Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        avata.sprite = sp;
        // Cached under the id and kind key built in GetAvatar, so later rows from the same sender
        // find it through FindIndex without downloading.
        MngHome.mng.chat.AddAvata(new AvataUser(id, true, sp));
    }



    /// <summary>
    /// Bubble width is capped at 547.22. Text at least that wide keeps the cap, and the frame
    /// height becomes preferredHeight minus 35. Narrower text gets its own width and height 0; for
    /// example, preferredWidth 300 gives s ≈ 0.55 and a size of (300, 0).
    /// </summary>
    public void ChangeSize()
    {
        fream.rectTransform.sizeDelta = new Vector2(547.22f, fream.rectTransform.sizeDelta.y);

        float s = text.preferredWidth / 547.22f;
        if (s >= 1)
        {
            fream.rectTransform.sizeDelta = new Vector2(547.22f, text.preferredHeight-35);
        }
        else
        {
            fream.rectTransform.sizeDelta = new Vector2(text.preferredWidth, 0);
        }
        // The top and bottom pieces follow the frame's width and keep their own heights.
        top.sizeDelta = new Vector2(fream.rectTransform.sizeDelta.x, top.sizeDelta.y);
        bottom.sizeDelta = new Vector2(fream.rectTransform.sizeDelta.x, bottom.sizeDelta.y);
    }


    
    /// <summary>
    /// Adds the message to the world list when isWorld is true, else to the clan list, then renders
    /// it the same way as the one-argument overload.
    /// </summary>
    public void GetText(string tmp, bool isWorld,string sender=""){
        if (isWorld)
        {
            if (sender == string.Empty)
            {
                MngHome.mng.chat.AddChatWorld(new ContentChat(tmp, string.Empty));
            }
            else
            {
                MngHome.mng.chat.AddChatWorld(new ContentChat(tmp, sender));
            }
        }
        else
        {
            if (sender == string.Empty)
            {
                MngHome.mng.chat.AddChatClan(new ContentChat(tmp, string.Empty));
            }
            else
            {
                MngHome.mng.chat.AddChatClan(new ContentChat(tmp, sender));
            }
        }
      


        string url = string.Empty;
        if (tmp.ToLower().Contains("http://") || tmp.ToLower().Contains("https://"))
        {
            int index;
            index = tmp.IndexOf("http://", System.StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                if (index > 0)
                {
                    string s1 = tmp.Substring(0, index);
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {

                        text.text = s1 + "\n<u>" + (url=s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = s1 + "\n<u>" + (url= s2) + "</u>";
                    }
                  
                }
                else
                {
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {

                        text.text = "<u>" + (url=s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = "<u>"+(url=s2)+"</u>";
                    }
                }
            }
            else
            {
                index = tmp.IndexOf("https://", System.StringComparison.OrdinalIgnoreCase);
                if (index > 0)
                {
                    string s1 = tmp.Substring(0, index);
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {
                        text.text = s1 + "\n<u>" + (url=s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = s1 + "\n<u>" + (url=s2)+  "</u>";
                    }
                }
                else
                {
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {
                        text.text = "<u>"+(url=s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = "<u>"+(url=s2)+"</u>";
                    }
                }
            }

            // The click handler opens the link picked above; the lambda captures url after it has
            // been assigned.
            Button bt = fream.gameObject.AddComponent<Button>();
            bt.onClick.AddListener(()=>Link(url));
        }
        else
        {
            text.text = tmp;
        }
       
    }
    /// <summary>
    /// Renders text and link exactly as the three-argument overload does, but files nothing into a
    /// chat list.
    /// </summary>
    public void GetText(string tmp)
    {
        string url=string.Empty;
        if (tmp.ToLower().Contains("http://") || tmp.ToLower().Contains("https://"))
        {
            int index;
            index = tmp.IndexOf("http://", System.StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                if (index > 0)
                {
                    string s1 = tmp.Substring(0, index);
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {

                        text.text = s1 + "\n<u>" + (url = s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = s1 + "\n<u>" + (url = s2) + "</u>";
                    }

                }
                else
                {
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {

                        text.text = "<u>" + (url = s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = "<u>" + (url = s2) + "</u>";
                    }
                }
            }
            else
            {
                index = tmp.IndexOf("https://", System.StringComparison.OrdinalIgnoreCase);
                if (index > 0)
                {
                    string s1 = tmp.Substring(0, index);
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {
                        text.text = s1 + "\n<u>" + (url = s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = s1 + "\n<u>" + (url = s2) + "</u>";
                    }
                }
                else
                {
                    string s2 = tmp.Substring(index);
                    int index1 = s2.IndexOf(" ");
                    if (index1 > 0)
                    {
                        text.text = "<u>" + (url = s2.Substring(0, index1)) + "</u>\n" + s2.Substring(index1 + 1);
                    }
                    else
                    {
                        text.text = "<u>" + (url = s2) + "</u>";
                    }
                }
            }

            Button bt = fream.gameObject.AddComponent<Button>();
            bt.onClick.AddListener(() => Link(url));
        }
        else
        {
            text.text = tmp;
        }

    }

    /// <summary>
    /// Opens the link through Application.OpenURL, handing it to the platform.
    /// </summary>
    public void Link(string url)
    {
        Application.OpenURL(url);
    }
}
