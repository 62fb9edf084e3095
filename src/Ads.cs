/*
 * Shows Unity Ads videos: a plain ad on every third call to ShowVideo, or a rewarded video whose
 * completion callback is picked by a type code. Each request starts a coroutine that polls once
 * per frame until the placement is ready and then shows it. The rewarded path picks one of five
 * callbacks. Every callback grants its reward only on ShowResult.Finished and only logs on Skipped
 * and Failed. Rewards go to PlayerPrefs when the login type is none, and to the shared clan user
 * record otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    /// <summary>
    /// Game id passed to Advertisement.Initialize in Awake; the field is serialized, so a value set
    /// in the Inspector replaces this default.
    /// </summary>
    [SerializeField]
    string gameIDAndroid = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Counter for ShowVideo. Starting at 2 makes the first call show an ad; after that, one call
    /// in three shows one.
    /// </summary>
    int count = 2;

    /// <summary>
    /// The SDK is initialized here, when the component awakes, ahead of any ShowVideo or ShowAd
    /// call routed through this object.
    /// </summary>
    void Awake()
    {
        Advertisement.Initialize(gameIDAndroid);
    }


    /// <summary>
    /// Each call raises count until it reaches 2, and the next call resets it to 0 and shows a
    /// plain ad. From the start value 2, calls one to four go: show (count 0), skip (1), skip (2),
    /// show (0).
    /// </summary>
    public void ShowVideo()
    {
        if (count < 2)
        {
            count++;
        }
        else
        {
            count = 0;
            ShowAd(false);
        }
    }


    /// <summary>
    /// When isReward is true, type is passed on to choose the rewarded callback; for a plain video
    /// it is ignored.
    /// </summary>
    public void ShowAd(bool isReward, int type = 0)
    {
        if (isReward)
        {
            StartCoroutine(ShowAdWhenReady(type));
        }
        else
        {
            StartCoroutine(ShowAdWhenReady());
        }
    }
    /// <summary>
    /// Waits one frame at a time, with no timeout, until "rewardedVideo" is ready. Type 0 skips a
    /// level, 1 grants the play UI's coin reward, 2 unlocks boosters, 3 continues the run and 4
    /// adds 20 coins. Any other value leaves resultCallback unset, so the ad plays and nothing runs
    /// when it ends.
    /// </summary>
    IEnumerator ShowAdWhenReady(int type)
    {
        while (!Advertisement.IsReady("rewardedVideo"))
            yield return null;
        var options = new ShowOptions();

        if (type == 0)
        {
            options.resultCallback = AdCallbackSkipLevel;
        }
        else if (type == 1)
        {
            options.resultCallback = AdCallbackReward;
        }
        else if (type == 2)
        {
            options.resultCallback = AdCallbackItem;
        }
        else if (type == 3)
        {
            options.resultCallback = AdCallbackContinue;
        }
        else if (type == 4)
        {
            options.resultCallback = AdCallbackCoin;
        }
        // If the placement is not ready at this check, nothing is shown and no callback runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);            
        }
    }
    /// <summary>
    /// Plain placement with no options, so no callback runs and nothing is granted. Like the
    /// rewarded loop, it waits without a timeout while the coroutine keeps running.
    /// </summary>
    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady("video"))
            yield return null;
        Advertisement.Show("video");
    }



    /// <summary>
    /// Skipped and Failed only log, so the level is neither unlocked nor entered.
    /// </summary>
    void AdCallbackSkipLevel(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Unlocks the next level, in the cloud data when signed in, and moves straight into it.
                if (MngHome.mng.login.type == TypeLogin.none)
                {
                    // With no saved key the default 1 is read, so the stored value becomes 2.
                    PlayerPrefs.SetInt("LevelUnlock", PlayerPrefs.GetInt("LevelUnlock", 1) + 1);
                }
                else
                {
                    MngHome.mng.clan.infoUser.levelUnlock++;
                    // The shared infoUser record is changed in place first, then the whole record
                    // is handed to UpdateDataUser.
                    MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
                }
                // The static level index is advanced before LoadScene, so it already holds the new
                // value when Gameplay loads.
                MngLevel.indexLevel++;
                Loading.loading.LoadScene("Gameplay");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// On Finished, adds MngPlay.mng.ui.coinReward to the balance. The amount is read from the play
    /// scene's UI manager.
    /// </summary>
    void AdCallbackReward(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (MngHome.mng.login.type == TypeLogin.none)
                {
                    // GetInt("Coin") defaults to 0, so a missing key ends up holding just the
                    // reward.
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + MngPlay.mng.ui.coinReward);
                }
                else
                {
                    MngHome.mng.clan.infoUser.coin = MngHome.mng.clan.infoUser.coin + MngPlay.mng.ui.coinReward;
                    MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// On Finished, every booster button takes the sprite of its img and is shown. Then the
    /// boosters' container is hidden and ui.Ready() is called.
    /// </summary>
    void AdCallbackItem(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                for (int i = 0; i < MngPlay.mng.ui.boosters.Length; i++)
                {
                    MngPlay.mng.ui.boosters[i].button.sprite = MngPlay.mng.ui.boosters[i].img.sprite;
                    MngPlay.mng.ui.boosters[i].button.gameObject.SetActive(true);
                }
                // Only the parent of boosters[0] is hidden, so the array must hold at least one
                // element here.
                MngPlay.mng.ui.boosters[0].transform.parent.gameObject.SetActive(false);
                MngPlay.mng.ui.Ready();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// On Finished, resumes play through follow.Continue, restores the music volume, replays the
    /// "Ready" animation, shows the character with its shield effect, and calls ShieldBig(4f).
    /// </summary>
    void AdCallbackContinue(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                MngPlay.mng.follow.Continue();
                // Volume is the saved "VolumeMusic" setting, or 0.3 when it was never saved.
                MngHome.mng.sound.music.volume = PlayerPrefs.GetFloat("VolumeMusic", 0.3f);
                MngPlay.mng.ui.animUI.Play("Ready");
                MngPlay.mng.ui.character.shieldEffect.gameObject.SetActive(true);
                // Only the x of effectSum changes, to the character's x; its own y and z are kept.
                MngPlay.mng.ui.character.effectSum.transform.position = new Vector3(MngPlay.mng.ui.character.transform.position.x, MngPlay.mng.ui.character.effectSum.transform.position.y, MngPlay.mng.ui.character.effectSum.transform.position.z);
                MngPlay.mng.ui.character.shieldEffect.gameObject.SetActive(true);
                MngPlay.mng.ui.character.shieldEffect.Play("k");
                MngPlay.mng.ui.character.gameObject.SetActive(true);
                MngPlay.mng.ui.character.ShieldBig(4f);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// Adds a fixed 20 coins, then refreshes whichever coin label applies. That is the profile
    /// label when home is set and the shop is inactive, the shop label when the shop is active, and
    /// the upgrade panel's label when no home reference is set.
    /// </summary>
    void AdCallbackCoin(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (MngHome.mng.login.type == TypeLogin.none)
                {
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 20);

                    // With no home reference, the label on MngPlay's upgrade panel is written
                    // instead.
                    if (MngHome.mng.home != null)
                    {
                        if (MngHome.mng.home.shop.gameObject.activeInHierarchy == false)
                        {
                            MngHome.mng.home.coinProfile.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
                        }
                        else
                        {
                            MngHome.mng.home.shop.coin.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
                        }
                    }
                    else
                    {
                        MngPlay.mng.logic.upgrade.coin.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
                    }

                }
                else
                {
                    // For a signed-in player, the 20 coins are added to the shared infoUser record
                    // held in memory.
                    MngHome.mng.clan.infoUser.coin = MngHome.mng.clan.infoUser.coin + 20;


                    if (MngHome.mng.home != null)
                    {
                        if (MngHome.mng.home.shop.gameObject.activeInHierarchy == false)
                        {
                            MngHome.mng.home.coinProfile.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
                        }
                        else
                        {
                            MngHome.mng.home.shop.coin.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
                        }

                    }
                    else
                    {
                        MngPlay.mng.logic.upgrade.coin.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
                    }
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
}
