/*
 * Sells fixed coin packs through OpenIAB: each Buy method names one product and its coins. A paid
 * purchase adds the coins to the guest's PlayerPrefs, or to the signed-in profile, which is then
 * saved, and the new total is shown on whichever screen exists.
 */
using OnePF;
using UnityEngine;

/// <summary>
/// The coin packs sold in the store; a paid pack adds its coins.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public void Buy099()
    {
        Buy("coin_099", 1000);
    }

    public void Buy299()
    {
        Buy("coin_299", 3500);
    }

    public void Buy499()
    {
        Buy("coin_499", 6500);
    }

    public void Buy999()
    {
        Buy("coin_999", 15000);
    }

    public void Buy2499()
    {
        Buy("coin_2499", 40000);
    }

    void Buy(string sku, int coin)
    {
        OpenIAB.purchaseProduct(sku, paid => AddCoin(coin), error => Debug.Log("Purchase failed: " + error));
    }

    void AddCoin(int coin)
    {
        int total;
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            // Guest example: 200 stored coins plus the 1000 pack give 1200, which is saved and
            // shown.
            PlayerPrefs.SetInt("Coin", total = PlayerPrefs.GetInt("Coin") + coin);
        }
        else
        {
            total = MngHome.mng.clan.infoUser.coin += coin;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        // With no home screen, the total goes to the play scene's upgrade text.
        if (MngHome.mng.home != null)
        {
            MngHome.mng.home.coinProfile.text = NumberToString.ToString(total);
        }
        else
        {
            MngPlay.mng.logic.upgrade.coin.text = NumberToString.ToString(total);
        }
    }
}
