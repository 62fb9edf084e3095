/*
 * Fills the rank list from a storage query. Up to a hundred players go into MngHome.mng.rank.list,
 * rows past the results are hidden, the content is resized once per response, and the rank loading
 * indicator is turned off on success or failure.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class info calback function get rank user
/// </summary>
public class UnityGetRankAll : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();
        // Local, so each response may resize the content once.
        bool check = false;

        // The pass stops at the first row past the results that is already hidden. Players after
        // the hundredth are not shown.
        for (int i = 0; i < 100; i++)
        {
            if (i < JsonDocList.Count)
            {
                MngHome.mng.rank.list[i].GetInfo(JsonUtility.FromJson<InfoUser>(JsonDocList[i].GetJsonDoc()));
            }
            else if (MngHome.mng.rank.list[i].gameObject.activeSelf)
            {
                MngHome.mng.rank.list[i].gameObject.SetActive(false);
                if (!check)
                {
                    check = true;
                    // i equals the number of filled rows, so 20 players give a size of 21.5.
                    MngHome.mng.rank.ResizeContent(i + 1.5f);
                }
            }
            else
            {
                if (!check)
                {
                    check = true;
                    MngHome.mng.rank.ResizeContent(i + 1.5f);
                }
                MngHome.mng.home.loadingRank.SetActive(false);
                break;
            }
        }
        // A hundred players fill every row, so no hidden row ends the pass above.
        MngHome.mng.home.loadingRank.SetActive(false);
    }

    public void OnException(Exception e)
    {
        MngHome.mng.home.loadingRank.SetActive(false);
    }
}
