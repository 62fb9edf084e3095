/*
 * Fills a given InfoUser from a storage query and, if that user has a clan id, goes on to fetch
 * the clan's data. Otherwise it clears MngHome.mng.clan.isLoadData, as it also does on failure.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Call back get info user
/// </summary>
public class UnityGetInfoUser : App42CallBack
{
    InfoUser infoUser;

    /// <summary>
    /// The target may be null, in which case results are ignored and isLoadData is left as it was.
    /// </summary>
    public UnityGetInfoUser(InfoUser infoUser)
    {
        this.infoUser = infoUser;
    }

    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();

        for(int i = 0; i < JsonDocList.Count; i++)
        {
            if(infoUser != null)
            {
                infoUser.GetInfo(JsonUtility.FromJson<InfoUser>(JsonDocList[i].GetJsonDoc()));
                // A null idClan also differs from string.Empty, so it too triggers GetDataClan.
                if(infoUser.idClan != string.Empty)
                {
                    MngHome.mng.clan.GetDataClan();
                }
                else
                {
                    MngHome.mng.clan.isLoadData = false;
                }
            }
        }
    }

    public void OnException(Exception e)
    {
        MngHome.mng.clan.isLoadData = false;
    }
}
