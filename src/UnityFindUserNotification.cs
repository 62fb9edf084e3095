/*
 * Receives a storage query's user records and moves each listed user into the current user's clan.
 * Each returned document is parsed as an InfoUser, its idClan is replaced with the one in
 * MngHome.mng.clan.infoUser, and the record is written back to the user collection. A failed query
 * is ignored.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class info calback notificaitino users
/// </summary>
public class UnityFindUserNotification : App42CallBack
{
    public void OnSuccess(object response)
    {
        Storage storage = (Storage)response;
        IList<Storage.JSONDocument> JsonDocList = storage.GetJsonDocList();
        for (int i = 0; i < JsonDocList.Count; i++)
        {
            InfoUser temp_info = JsonUtility.FromJson<InfoUser>(JsonDocList[i].GetJsonDoc());
            // Overwrites whatever clan id the stored record had with the current user's, read from
            // MngHome.mng.clan.infoUser when the callback runs.
            temp_info.idClan = MngHome.mng.clan.infoUser.idClan;
            // A new service is built for each document, so N returned users mean N separate update
            // requests.
            StorageService temp_storageService = App42API.BuildStorageService();
            // The update targets the record's own document, the one whose "id" field equals
            // temp_info.id, with UnityApp42Cb as its callback.
            temp_storageService.UpdateDocumentByKeyValue(Constants.databaseKey,
                                                         Constants.collectionUserKey,
                                                         "id",
                                                         temp_info.id,
                                                         JsonUtility.ToJson(temp_info),
                                                         new UnityApp42Cb());
        }
    }

    public void OnException(Exception e)
    {

    }
}
