/*
 * Sells a boost with coins and later applies it once during a run. Buy charges from local
 * PlayerPrefs when no login is active, or otherwise from the clan controller's user record, which
 * it then pushes with UpdateDataUser. After paying, it hides itself and shows its use button in
 * its place. Use works only after the character's checkBegin is set. It picks an effect by index,
 * and for the shield it reads the upgrade level from the same store Buy charged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the three boosters offered before a run: bought with coins, then used once from its button.
/// Booster index n is upgrade item n - 1.
/// </summary>
public class Booster : MonoBehaviour
{
    public Image button;
    public Image img;
    public int index;
    public Text txt;

    public void Buy()
    {
        // The price comes from the label's text, so a label that is not a whole number makes
        // int.Parse throw.
        int price = int.Parse(txt.text);
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            if (PlayerPrefs.GetInt("Coin") < price)
            {
                // With too few coins it returns without a sound, and the booster stays on offer.
                return;
            }
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (MngHome.mng.clan.infoUser.coin < price)
            {
                return;
            }
            MngHome.mng.clan.infoUser.coin -= price;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // The use button takes the booster's picture before it is shown.
        button.sprite = img.sprite;
        button.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void Use()
    {
        Character character = MngPlay.mng.ui.character;
        // Before the run begins, nothing happens and the button stays available.
        if (!character.checkBegin)
        {
            return;
        }
        switch (index)
        {
            case 1:
                character.Bullet();
                break;
            case 2:
                // Uses the shield duration for the player's level, so level 2 gives count[2] = 5.
                character.ShieldBig(MngPlay.mng.logic.upgrade.item[1].count[ItemLevel(1)]);
                character.shieldEffect.gameObject.SetActive(true);
                break;
            case 3:
                character.Accelerated();
                break;
            case 4:
                MngPlay.mng.ui.Show("+" + character.BigCoin() + " COIN");
                break;
            // Index 0 and any index above 4 give the magnet.
            default:
                character.magnetEffect.SetActive(true);
                character.Magnet();
                break;
        }
        button.gameObject.SetActive(false);
    }

    int ItemLevel(int item)
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            // Without a login, the level is stored in PlayerPrefs under the item's name, such as
            // "ShieldBig", and defaults to 0.
            return PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[item].name, 0);
        }
        return MngHome.mng.clan.infoUser.itemLevel[item];
    }
}
