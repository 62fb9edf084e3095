/*
 * Fills the clan list from a storage query. Up to ten clans go into the first rows of
 * MngHome.mng.clan.list, rows past the results are hidden, the content is resized, and the clan
 * loading indicator is turned off on success or failure.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Call back get clans
/// </summary>
public class UnityGetClans : App42CallBack
{
    string[] temp;
    /// <summary>
    /// Only ever set to true, so ResizeContent runs at most once for each instance of this
    /// callback.
    /// </summary>
    bool check;

    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();

        // Example: 3 clans, rows 3 and 4 visible, row 5 hidden. Rows 3 and 4 are hidden,
        // ResizeContent(4.5) runs at i = 3, and the pass stops at i = 5. Documents past the tenth
        // are not shown.
        for (int i = 0; i < 10; i++)
        {
            if (i < JsonDocList.Count)
            {
                MngHome.mng.clan.list[i].GetInfo(JsonUtility.FromJson<InfoClans>(JsonDocList[i].GetJsonDoc()));
            }
            else if(MngHome.mng.clan.list[i].gameObject.activeSelf)
            {
                MngHome.mng.clan.list[i].gameObject.SetActive(false);
                if(!check)
                {
                    check = true;
                    MngHome.mng.clan.ResizeContent(i + 1.5f);
                }
            }
            else
            {
                if (!check)
                {
                    check = true;
                    MngHome.mng.clan.ResizeContent(i + 1.5f);
                }
                MngHome.mng.home.loadingClan.SetActive(false);
                break;
            }
        }
        // Ten clans fill every row, so no hidden row ends the pass above.
        MngHome.mng.home.loadingClan.SetActive(false);
    }

    public void OnException(Exception e)
    {
        MngHome.mng.home.loadingClan.SetActive(false);
    }
}
