/*
 * Loads the player ranking: GetRankAll shows the loading mark and asks storage for up to 100 user
 * documents ordered by xp, largest first, handing them to UnityGetRankAll. ResizeContent sets the
 * rank list to rows × heightRow, so 100 rows are 11000 tall.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;

/// <summary>
/// The ranking of all players by xp, best first.
/// </summary>
public class RankController : MonoBehaviour
{
    public ElementRank[] list;
    public Sprite[] rankPlayer;
    public float heightRow = 110f;
    [HideInInspector]
    public bool checkSearch;

    public void GetRankAll()
    {
        checkSearch = false;
        MngHome.mng.home.loadingRank.SetActive(true);
        StorageService storage = App42API.BuildStorageService();
        storage.SetOrderByDescending("xp");
        storage.FindAllDocuments(Constants.databaseKey, Constants.collectionUserKey, 100, 0, new UnityGetRankAll());
    }

    public void ResizeContent(float rows)
    {
        MngHome.mng.home.contentRank.sizeDelta = new Vector2(MngHome.mng.home.contentRank.sizeDelta.x, rows * heightRow);
    }
}
