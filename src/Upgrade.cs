/*
 * Upgrade panel whose items are paged by a ScrollSnapRect. Update watches the current page and,
 * when it changes, shows that item's name, the price of the next level, the count that level gives
 * and four level pips, and disables the button at the top level. The level is read from
 * PlayerPrefs under the item's name when not signed in, or else from infoUser.itemLevel at the
 * page index. Up spends coins and raises the level. Exit sends the signed-in record and plays the
 * closing animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour {

    public ScrollSnapRect scrollSnapRect;
    public Text coin;
    public Text nameItem, type, count, price;
    /// <summary>
    /// Starting at -1, which no page number equals, makes the first Update draw the panel.
    /// </summary>
    int index = -1;
    public Image buttonUp;
    public Animator anim;
    public GameObject[] level;
    /// <summary>
    /// One entry per page; the page number is used directly as the index here and into itemLevel.
    /// </summary>
    public ItemUpgrade[] item = new ItemUpgrade[5];
    private void Update()
    {
        // Redraws only when the page changes, so after a purchase Up updates the labels itself.
        if (index != scrollSnapRect._currentPage)
        {
            index = scrollSnapRect._currentPage;
            nameItem.text = item[index].name;
            type.text = item[index].type + ":";
            if (MngHome.mng.login.type == TypeLogin.none)
            {
                // Levels 0 to 3 can still go up. price[level] is the cost of the next step and
                // count[level+1] is what that step gives; at level 2, for example, price[2] and
                // count[3] are shown and pips 0 and 1 are on.
                if (PlayerPrefs.GetInt(item[index].name, 0) < 4)
                {
                    price.text = item[index].price[PlayerPrefs.GetInt(item[index].name, 0)].ToString();
                    count.text = item[index].count[PlayerPrefs.GetInt(item[index].name, 0) + 1].ToString() + " " + item[index].unit;
                    // Pip i is on exactly when i is below the current level.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i < PlayerPrefs.GetInt(item[index].name, 0))
                        {
                            if (!level[i].activeInHierarchy)
                            {
                                level[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (level[i].activeInHierarchy)
                            {
                                level[i].SetActive(false);

                            }
                        }
                    }
                    // raycastTarget serves as the button's enabled state: fully opaque and
                    // clickable below the top level, alpha 0.7 and not clickable at it.
                    if (!buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 1f);
                        buttonUp.raycastTarget = true;
                    }
                }
                else
                {
                    // At the top level the last price, price[3], and the final count, count[4],
                    // stay on show.
                    price.text = item[index].price[3].ToString();
                    count.text = item[index].count[4].ToString() + " " + item[index].unit;
                    if (buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 0.7f);
                        buttonUp.raycastTarget = false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (!level[i].activeInHierarchy)
                        {
                            level[i].SetActive(true);
                        }
                    }
                }

            }
            else
            {
                // Signed-in version of the same display, reading the level from infoUser.itemLevel
                // at the page index.
                if (MngHome.mng.clan.infoUser.itemLevel[index] < 4)
                {
                    price.text = item[index].price[MngHome.mng.clan.infoUser.itemLevel[index]].ToString();
                    count.text = item[index].count[MngHome.mng.clan.infoUser.itemLevel[index] + 1].ToString() + " " + item[index].unit;
                    for (int i = 0; i < 4; i++)
                    {
                        if (i < MngHome.mng.clan.infoUser.itemLevel[index])
                        {
                            if (!level[i].activeInHierarchy)
                            {
                                level[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (level[i].activeInHierarchy)
                            {
                                level[i].SetActive(false);

                            }
                        }
                    }
                    if (!buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 1f);
                        buttonUp.raycastTarget = true;
                    }
                }
                else
                {
                    price.text = item[index].price[3].ToString();
                    count.text = item[index].count[4].ToString() + " " + item[index].unit;
                    if (buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 0.7f);
                        buttonUp.raycastTarget = false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (!level[i].activeInHierarchy)
                        {
                            level[i].SetActive(true);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Buys the next level of the item on the current page. If the balance is below the price,
    /// nothing changes and nothing is shown. Otherwise the price is deducted, the coin label is
    /// refreshed, the level is raised and the panel is redrawn as in Update.
    /// </summary>
    public void Up()
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            // Guest path: the level is the PlayerPrefs value under the item's name, 0 by default.
            // Example: with 100 coins, level 1 and price[1] of 50, the player ends with 50 coins
            // at level 2.
            if (PlayerPrefs.GetInt("Coin") >= item[index].price[PlayerPrefs.GetInt(item[index].name, 0)])
            {
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - item[index].price[PlayerPrefs.GetInt(item[index].name, 0)]);
                coin.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
                // The new level is stored before the redraw below reads it back.
                PlayerPrefs.SetInt(item[index].name, PlayerPrefs.GetInt(item[index].name, 0) + 1);
                if (PlayerPrefs.GetInt(item[index].name, 0) < 4)
                {
                    price.text = item[index].price[PlayerPrefs.GetInt(item[index].name, 0)].ToString();
                    count.text = item[index].count[PlayerPrefs.GetInt(item[index].name, 0) + 1].ToString() + " " + item[index].unit;

                    for (int i = 0; i < 4; i++)
                    {
                        if (i < PlayerPrefs.GetInt(item[index].name, 0))
                        {
                            if (!level[i].activeInHierarchy)
                            {
                                level[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (level[i].activeInHierarchy)
                            {
                                level[i].SetActive(false);

                            }
                        }
                    }
                    if (!buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 1f);
                        buttonUp.raycastTarget = true;
                    }
                }
                else
                {
                    price.text = item[index].price[3].ToString();
                    count.text = item[index].count[4].ToString() + " " + item[index].unit;
                    if (buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 0.7f);
                        buttonUp.raycastTarget = false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (!level[i].activeInHierarchy)
                        {
                            level[i].SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            // Signed-in path: coins and itemLevel are changed on infoUser in memory only; Exit
            // sends the record through UpdateDataUser.
            if (MngHome.mng.clan.infoUser.coin >= item[index].price[MngHome.mng.clan.infoUser.itemLevel[index]])
            {
                MngHome.mng.clan.infoUser.coin -= item[index].price[MngHome.mng.clan.infoUser.itemLevel[index]];
                coin.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
                MngHome.mng.clan.infoUser.itemLevel[index]++;

                if (MngHome.mng.clan.infoUser.itemLevel[index] < 4)
                {
                    price.text = item[index].price[MngHome.mng.clan.infoUser.itemLevel[index]].ToString();
                    count.text = item[index].count[MngHome.mng.clan.infoUser.itemLevel[index] + 1].ToString() + " " + item[index].unit;

                    for (int i = 0; i < 4; i++)
                    {
                        if (i < MngHome.mng.clan.infoUser.itemLevel[index])
                        {
                            if (!level[i].activeInHierarchy)
                            {
                                level[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (level[i].activeInHierarchy)
                            {
                                level[i].SetActive(false);

                            }
                        }
                    }
                    if (!buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 1f);
                        buttonUp.raycastTarget = true;
                    }
                }
                else
                {
                    price.text = item[index].price[3].ToString();
                    count.text = item[index].count[4].ToString() + " " + item[index].unit;
                    if (buttonUp.raycastTarget)
                    {
                        buttonUp.color = new Color(1f, 1f, 1f, 0.7f);
                        buttonUp.raycastTarget = false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (!level[i].activeInHierarchy)
                        {
                            level[i].SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the button sound, sends the signed-in record once, so all upgrades bought while the
    /// panel was open go together, and then plays "ExitUpgrade".
    /// </summary>
    public void Exit()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if (MngHome.mng.login.type != TypeLogin.none)
        {
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        anim.Play("ExitUpgrade");
    }


  
}
/// <summary>
/// Inspector data for one upgradable item. count holds the amount for levels 0 to 4, and the
/// display reads price at the current level 0 to 3 as the cost of the next step.
/// </summary>
[System.Serializable]
public class ItemUpgrade
{
    /// <summary>
    /// Shown as the item's label and also used as the PlayerPrefs key for a guest's level, so
    /// renaming it resets that saved level.
    /// </summary>
    public string name=string.Empty;
    public string unit = string.Empty;
    public string type=string.Empty;    
    public float[] count=new float[5];
    public int[] price = new int[5];
}
