using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the ranking: name, rank badge and xp.
/// </summary>
public class ElementRank : MonoBehaviour
{
    public Text nickName;
    public Text xp;
    public Image rank;

    public void GetInfo(InfoUser info)
    {
        nickName.text = info.nickName;
        xp.text = NumberToString.ToString(info.xp) + " Xp";
        int index = info.typeRank * 5 + info.stepRank;
        rank.gameObject.SetActive(index > -1);
        if (index > -1)
        {
            rank.sprite = MngHome.mng.rank.rankPlayer[index];
        }
        gameObject.SetActive(true);
    }
}
