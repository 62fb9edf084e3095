/*
 * Parses each returned clan document into MngHome.mng.clan.infoClans and clan.temp.info, then
 * shows temp. A failure is ignored.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Call back get data clan
/// </summary>
public class UnityGetDataClan : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();

        for (int i = 0; i < JsonDocList.Count; i++)
        {
            // Each document overwrites the last, so with several documents the last one stays. An
            // empty result leaves both untouched and shows nothing.
            MngHome.mng.clan.infoClans = MngHome.mng.clan.temp.info = JsonUtility.FromJson<InfoClans>(JsonDocList[i].GetJsonDoc());
            MngHome.mng.clan.temp.Show();
        }
    }

    public void OnException(Exception e)
    {
    }
}
