/*
 * Parses each returned clan document into MngHome.mng.clan.infoClans and clan.temp.info without
 * showing it, and clears clan.isLoadData.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityGetDataClanAuto : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;

        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();

        for (int i = 0; i < JsonDocList.Count; i++)
        {
            // Cleared only when at least one document comes back. An empty result or a failure
            // leaves isLoadData as it was.
            MngHome.mng.clan.isLoadData = false;
            MngHome.mng.clan.infoClans = MngHome.mng.clan.temp.info = JsonUtility.FromJson<InfoClans>(JsonDocList[i].GetJsonDoc());
        }
    }

    public void OnException(Exception e)
    {

    }
}
