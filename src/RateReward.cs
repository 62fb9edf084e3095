using UnityEngine;

/// <summary>
/// The rate dialog's callBack: MngUI enables it when the player rates for a reward, and it pays coinReward as
/// the rewarded ad does.
/// </summary>
public class RateReward : MonoBehaviour
{
    private void OnEnable()
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + MngPlay.mng.ui.coinReward);
        }
        else
        {
            MngHome.mng.clan.infoUser.coin += MngPlay.mng.ui.coinReward;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        enabled = false;
    }
}
