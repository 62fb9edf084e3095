/*
 * Shows clan search results in the clan list. It sets clan.checkSearch, puts up to a hundred
 * matching clans into the list rows, hides rows past the results, resizes the content once, and
 * turns off the clan loading indicator. A failure is logged and also turns the indicator off.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Call back info search clan returns
/// </summary>
public class UnitySearchClan : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();
        MngHome.mng.clan.checkSearch = true;
        bool check = false;

        // Walks up to a hundred rows, but an already-hidden row past the results ends it early.
        // For example, 2 results with row 2 hidden resize to 3.5 and stop at i = 2.
        for (int i = 0; i < 100; i++)
        {
            if (i < JsonDocList.Count)
            {
                MngHome.mng.clan.list[i].GetInfo(JsonUtility.FromJson<InfoClans>(JsonDocList[i].GetJsonDoc()));
            }
            else if (MngHome.mng.clan.list[i].gameObject.activeSelf)
            {
                MngHome.mng.clan.list[i].gameObject.SetActive(false);
                if (!check)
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
        // A hundred clans fill every row, so no hidden row ends the pass above.
        MngHome.mng.home.loadingClan.SetActive(false);
    }

    public void OnException(Exception e)
    {
        Debug.Log(e);
        MngHome.mng.home.loadingClan.SetActive(false);
    }
}
