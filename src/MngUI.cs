/*
 * Drives the gameplay scene's interface: on load it themes the scene and picks three random
 * boosters, then it runs the end-of-run screens and pays coins and XP into the signed-in user's
 * record or into PlayerPrefs for guests. GameOver and Victory schedule the end screens and choose
 * one reward offer, while EndAnimGameOver and EndAnimGameVictory compute the payout. MathRank
 * turns total XP into a rank and starts a coroutine that fills the rank bar, showing a rank-up
 * animation per step and waiting for ExitRank to hide it. The dertXpContinue and dertCoinContinue
 * fields carry amounts from one payout to the next, and checkEnd, tapToContine and checkContinue
 * order the continue button against that coroutine. The remaining public methods are button
 * handlers for navigation, ads, purchases, sharing and a rate-and-feedback popup.
 */
using OnePF;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using PaperPlaneTools;
using System.Collections.Generic;

public class MngUI : MonoBehaviour
{
    public Text score;
    public Animator animUI;
    public Animator animScore;
    public Animator animContinue;
    public Animator animMoreCoin;

    public SpriteRenderer bg;
    public SpriteRenderer vertical1, vertical2;

    public Animation effectScreen;
    public SpriteRenderer sprScreen;
    public Transform ui;

    public Character character;

    public Image percentRankGameOver, percentRankVitory;
    public Text plusIpGameOver, rankLevelTextGameOver, plusIpVitory, rankLevelVitory;
    public GameObject rankLevelObjGameOver, rankLevelObjVitory;

    public Image screenBegin;
    public Animator animRank;

    public Color[] colorBackGround, colorItem;
    public Gradient[] gradient;
    public LightRays2D[] lightRay2D;
    public TrailRenderer[] tail;
    public Sprite[] spBooster;
    public Booster[] boosters;
    public GameObject[] rewardObjVictory;
    public Button buttonRewardVictory;
    public Text textRewardVictory;
    public GameObject[] rewardObjGameOver;
    public Button buttonRewardGameOver;
    public Text textRewardGameOver;
    public GameObject skipLevel;
    public Text levelBegin;
    public Text boosterText;

    public Image continueObj;
    public GameObject replayObj;

    public GameObject popupRate, enjoying, rate, feedback, feedbackTable, thankYouFeedback;
    public InputField contentFeedback;
    public Image[] bgImage;
    public Sprite[] bgColor;
    /// <summary>
    /// Chosen at random in Awake and used in Start as one index into colorBackGround, colorItem and
    /// gradient, so those arrays must be at least as long as colorBackGround.
    /// </summary>
    public int indexColor;
    /// <summary>
    /// Coin amount of the reward offer currently on screen; set when an offer is chosen and reset
    /// to 0 by Share.
    /// </summary>
    public int coinReward;
    int indexTemp;

    /// <summary>
    /// Set once the player has used a continue; after that the game over screen shows replay
    /// instead of continue, and the rank coroutine no longer starts the continue animation.
    /// </summary>
    bool checkContinue;
    [HideInInspector]
    public int dertBigCoin;
    [HideInInspector]
    public int dertCoinContinue, dertXpContinue;
    [HideInInspector]
    public int xpInfinite;

    /// <summary>
    /// Treated as a 0 to 100 progress value: it scales game over rewards, hides them below 10 and
    /// allows the skip-level offer at 80 or more.
    /// </summary>
    public int percent;

    private void Awake()
    {
        // The first run of a new install is the tutorial, until its last swipe is done.
        MngLevel.isTutorial = PlayerPrefs.GetInt("Tutorial", 0) == 0;
        indexColor = Random.Range(0, colorBackGround.Length);

        if (!MngLevel.isTutorial)
        {
            // Levels show their number and endless mode a fixed label; the booster text is only
            // replaced in the tutorial.
            if (!MngLevel.infinite)
                levelBegin.text = "Level " + MngLevel.indexLevel;
            else
                levelBegin.text = "Endless";
        }
        else
        {
            levelBegin.text = "Tutorial";
            boosterText.text = "TUTORIAL!";
        }
        //------------SetUpBooster-------------//

        int[] ran = new int[3];
        // Draws three different booster kinds from 1 to 5, since Random.Range on ints excludes the
        // upper bound. The do-while retries until the draw isn't already in ran; the array starts
        // as zeros, which never match because draws start at 1.
        for (int i = 0; i < 3; i++)
        {
            int index;
            do
            {
                index = Random.Range(1, 6);
            }
            while (System.Array.FindIndex(ran, t => t == index) >= 0);
            ran[i] = index;
            boosters[i].index = index;
            // Kinds are 1-based while spBooster and the upgrade items are 0-based, hence index -
            // 1.
            boosters[i].img.sprite = spBooster[index - 1];
            // The price shown is the one for the player's current upgrade level of that item,
            // clamped to 0..3, so each price array needs at least four entries. Guests keep the
            // level in PlayerPrefs under the item's name; signed-in users keep it in
            // infoUser.itemLevel.
            if (MngHome.mng.login.type == TypeLogin.none)
            {
                boosters[i].txt.text = MngPlay.mng.logic.upgrade.item[index - 1].price[Mathf.Clamp(PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[index - 1].name, 0), 0, 3)].ToString();
            }
            else
            {
                boosters[i].txt.text = MngPlay.mng.logic.upgrade.item[index - 1].price[Mathf.Clamp(MngHome.mng.clan.infoUser.itemLevel[index - 1], 0, 3)].ToString();
            }
        }
        //-------------------------------------//
    }

    private void Start()
    {
        // Scales the whole UI root uniformly by the shared zoom factor.
        ui.localScale = new Vector2(MngHome.zoomIndex, MngHome.zoomIndex);

        // Only the first two light rays and trails are themed, so both arrays need at least two
        // entries.
        for (int i = 0; i < 2; i++)
        {
            lightRay2D[i].color1 = colorItem[indexColor];
            lightRay2D[i].color2 = colorBackGround[indexColor];
            tail[i].colorGradient = gradient[indexColor];
        }

        sprScreen.color = vertical2.color = vertical1.color = colorItem[indexColor];

        bg.color = colorBackGround[indexColor];

        MngHome.mng.sound.music.volume = PlayerPrefs.GetFloat("VolumeMusic", 0.3f);

        // Music track by mode: 1 for levels, 2 for tilt levels, 3 for endless and 4 for tilt
        // endless.
        if (!MngLevel.infinite)
        {
            if (!MngLevel.isTilt)
                MngHome.mng.sound.PlayMusic(1);
            else
                MngHome.mng.sound.PlayMusic(2);
        }
        else
        {
            if (!MngLevel.isTilt)
                MngHome.mng.sound.PlayMusic(3);
            else
                MngHome.mng.sound.PlayMusic(4);
        }
        // A non-negative colorBg forces that background sprite. Otherwise one random sprite is
        // picked once and shared by every background image, so they all match.
        if (MngHome.colorBg >= 0)
            for (int i = 0; i < bgImage.Length; i++)
            {
                bgImage[i].sprite = bgColor[MngHome.colorBg];
            }
        else
        {
            int random = UnityEngine.Random.Range(0, bgColor.Length);
            for (int i = 0; i < bgImage.Length; i++)
            {
                bgImage[i].sprite = bgColor[random];
            }
        }
    }

    /// <summary>
    /// If the score pop animation is already playing, the new text is deferred instead of replacing
    /// the visible one mid-animation.
    /// </summary>
    public void Show(string content)
    {
        if (!animScore.GetCurrentAnimatorStateInfo(0).IsName("Score"))
        {
            score.text = content;
            animScore.Play("Score");
        }
        else
        {
            StartCoroutine(WaitPlayScoreAnim(content));
        }
    }
    IEnumerator WaitPlayScoreAnim(string content)
    {
        // Polls every 0.05 seconds until the animator leaves the Score state, then shows the text.
        // Several calls in a row each start their own wait.
        while (animScore.GetCurrentAnimatorStateInfo(0).IsName("Score"))
        {
            yield return new WaitForSeconds(0.05f);
        }

        score.text = content;
        animScore.Play("Score");
    }

    public void EndAnimGameOver()
    {
        // Endless bonus of up to 3 XP per section, by the share of coins collected and truncated.
        // For example, 7 of 10 coins gives 2.1, so 2 XP.
        int xpSection = (int)((MngPlay.mng.level.countCoinInfinite * 1.0f / MngPlay.mng.level.info.coin.Length) * 3.0f); // 3 xp
        xpInfinite += xpSection;

        // Coins and XP earned since the last payout, with dertBigCoin kept out of the XP. Both
        // results are stored back into the dert fields so the rank screen can show them.
        int c = character.score - dertCoinContinue;
        int xp = character.score - dertXpContinue - dertBigCoin;
        dertXpContinue = xp;
        dertCoinContinue = c;
        if (MngHome.mng.login.type != TypeLogin.none)
        {
            // Game over XP scales by countCoinTmp, so a full collection is worth 37.5 before
            // rounding. For example, xp 20 with countCoinTmp 40 gives 18.75, rounded to 19, plus
            // the endless bonus.
            MngHome.mng.clan.infoUser.xp += Mathf.RoundToInt(((float)xp / MngPlay.mng.level.countCoinTmp) * 37.5f) + xpInfinite; //score xp
            MngHome.mng.clan.infoUser.coin += c;
            // MathRank also starts the rank bar coroutine, so it runs after xp is updated; the
            // returned type and step are then saved with the user record.
            Vector2 rank = MathRank(MngHome.mng.clan.infoUser.xp, MngHome.mng.clan.infoUser.typeRank, MngHome.mng.clan.infoUser.stepRank, true);
            MngHome.mng.clan.infoUser.typeRank = (int)rank.x;
            MngHome.mng.clan.infoUser.stepRank = (int)rank.y;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        else
        {
            // Guests keep their totals in PlayerPrefs. StepRank defaults to -1, the value MathRank
            // gives for a rank type with no step reached, so a new guest starts at flat index 0*5
            // - 1.
            PlayerPrefs.SetInt("Xp", PlayerPrefs.GetInt("Xp") + Mathf.RoundToInt(((float)xp / MngPlay.mng.level.countCoinTmp) * 37.5f) + xpInfinite); //score xp
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + c);

            Vector2 rank = MathRank(PlayerPrefs.GetInt("Xp"), PlayerPrefs.GetInt("TypeRank", 0), PlayerPrefs.GetInt("StepRank", -1), true);
            PlayerPrefs.SetInt("TypeRank", (int)rank.x);
            PlayerPrefs.SetInt("StepRank", (int)rank.y);
        }
        // The endless bonus is paid now. The current section's share is counted again at its end or
        // at a second game over after a continue, so it is taken back then, and only what was
        // earned since is paid.
        xpInfinite = -xpSection;
    }

    /// <summary>
    /// First-clear bonus of the last victory, kept so WaitUpdateXpVictory can add it to the XP it
    /// shows. It keeps its last value when the level was already cleared.
    /// </summary>
    int tmpXp;
    public void EndAnimGameVictory()
    {
        int c = character.score - dertCoinContinue;
        int xp = character.score - dertXpContinue - dertBigCoin;
        dertXpContinue = xp;
        dertCoinContinue = c;
        if (MngHome.mng.login.type != TypeLogin.none)
        {
            // Victory XP scales by the level's total coin count, not by countCoinTmp as in game
            // over.
            int a = Mathf.RoundToInt(((float)xp / MngPlay.mng.level.info.coin.Length) * 37.5f); //score xp
            // Only a clear of the highest unlocked level unlocks the next one and adds the
            // crossing bonus. xpCross has one entry per block of five levels, so levels 1 to 5
            // read entry 0 and level 6 reads entry 1.
            if (MngHome.mng.clan.infoUser.levelUnlock == MngLevel.indexLevel)
            {
                MngHome.mng.clan.infoUser.levelUnlock++;
                a += tmpXp = MngPlay.mng.logic.xpCross[(MngLevel.indexLevel - 1) / 5];
            }
            MngHome.mng.clan.infoUser.xp += a;
            MngHome.mng.clan.infoUser.coin += c;

            //achievement
            int xpAchievement = Mathf.RoundToInt(((float)(character.score - dertBigCoin) / MngPlay.mng.level.info.coin.Length) * 37.5f) + tmpXp;
            // Best coin and XP are kept per mode: slot 0 for normal levels and slot 1 for tilt
            // levels; endless runs record nothing. The achievement XP uses the full score minus
            // dertBigCoin, ignoring earlier continue payouts.
            if (!MngLevel.infinite && !MngLevel.isTilt)
            {
                if (MngHome.mng.clan.infoUser.achivements[0].coin < character.score)
                    MngHome.mng.clan.infoUser.achivements[0].coin = character.score;
                if (MngHome.mng.clan.infoUser.achivements[0].xp < xpAchievement)
                    MngHome.mng.clan.infoUser.achivements[0].xp = xpAchievement;
            }
            else if (!MngLevel.infinite && MngLevel.isTilt)
            {
                if (MngHome.mng.clan.infoUser.achivements[1].coin < character.score)
                    MngHome.mng.clan.infoUser.achivements[1].coin = character.score;
                if (MngHome.mng.clan.infoUser.achivements[1].xp < xpAchievement)
                    MngHome.mng.clan.infoUser.achivements[1].xp = xpAchievement;
            }
            //-----------

            Vector2 rank = MathRank(MngHome.mng.clan.infoUser.xp, MngHome.mng.clan.infoUser.typeRank, MngHome.mng.clan.infoUser.stepRank, false);
            MngHome.mng.clan.infoUser.typeRank = (int)rank.x;
            MngHome.mng.clan.infoUser.stepRank = (int)rank.y;
            MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
        }
        else
        {
            int a = Mathf.RoundToInt(((float)xp / MngPlay.mng.level.info.coin.Length) * 37.5f); //score xp
            // LevelUnlock defaults to 1, so a new guest's first clear of level 1 unlocks level 2.
            if (PlayerPrefs.GetInt("LevelUnlock", 1) == MngLevel.indexLevel)
            {
                PlayerPrefs.SetInt("LevelUnlock", PlayerPrefs.GetInt("LevelUnlock", 1) + 1);
                a += tmpXp = MngPlay.mng.logic.xpCross[(MngLevel.indexLevel - 1) / 5];
            }
            PlayerPrefs.SetInt("Xp", PlayerPrefs.GetInt("Xp") + a);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + c);

            Vector2 rank = MathRank(PlayerPrefs.GetInt("Xp"), PlayerPrefs.GetInt("TypeRank", 0), PlayerPrefs.GetInt("StepRank", -1), false);
            PlayerPrefs.SetInt("TypeRank", (int)rank.x);
            PlayerPrefs.SetInt("StepRank", (int)rank.y);

            //achivement
            int xpAchievement = Mathf.RoundToInt(((float)(character.score - dertBigCoin) / MngPlay.mng.level.info.coin.Length) * 37.5f) + tmpXp;
            if (!MngLevel.infinite && !MngLevel.isTilt)
            {
                if (PlayerPrefs.GetInt("AchivementCoin0") < character.score)
                    PlayerPrefs.SetInt("AchivementCoin0", character.score);
                if (PlayerPrefs.GetInt("AchivementXp0") < xpAchievement)
                    PlayerPrefs.SetInt("AchivementXp0", xpAchievement);
            }
            else if (!MngLevel.infinite && MngLevel.isTilt)
            {
                if (PlayerPrefs.GetInt("AchivementCoin1") < character.score)
                    PlayerPrefs.SetInt("AchivementCoin1", character.score);
                if (PlayerPrefs.GetInt("AchivementXp1") < xpAchievement)
                    PlayerPrefs.SetInt("AchivementXp1", xpAchievement);
            }
            //------//
        }
    }

    /// <summary>
    /// Turns total XP into a rank type 0..3 and a step within that type, and starts the matching
    /// bar coroutine. Type j has five steps of rankValue[j] XP each, so the loop subtracts whole
    /// types until the remainder fits. Example with rankValue[0] = 100: xp 250 stays in type 0,
    /// step = 250/100 - 1 = 1, and the bar fill is (250 - 2*100)/100 = 0.5.
    /// </summary>
    Vector2 MathRank(int xp, int typeRankOld, int stepRankOld, bool isGameOver)
    {
        int tmp = xp;
        int typeRank = 0, stepRank = -1;
        for (int j = 0; j < 4; j++)
        {
            // j == 3 forces the last type to be taken, so the loop always breaks; a remainder past
            // that type is handled in the else branch.
            if (tmp <= MngPlay.mng.logic.rankValue[j] * 5 || j == 3)
            {
                // Tests the remainder against the last type's span. For j below 3 the outer test
                // has already bounded it by that type's own span.
                if (tmp <= MngPlay.mng.logic.rankValue[3] * 5)
                {
                    // a counts the full steps below tmp and uses tmp - 1, so an exact multiple
                    // leaves a full bar instead of an empty one: xp 200 gives a = 1, fill 1.0 and
                    // stepRank 1. At tmp 0, integer division gives a = 0, stepRank -1 and fill 0.
                    int a = (tmp - 1) / MngPlay.mng.logic.rankValue[j];
                    stepRank = tmp / MngPlay.mng.logic.rankValue[j] - 1;
                    // Old and new ranks are passed as flat indexes type*5 + step, which the
                    // coroutine compares to count rank-ups.
                    if (isGameOver)
                        StartCoroutine(WaitUpdateXpGameOver((tmp - ((a) * MngPlay.mng.logic.rankValue[j])) * 1.0f / MngPlay.mng.logic.rankValue[j], typeRankOld * 5 + stepRankOld, typeRank * 5 + stepRank));
                    else
                        StartCoroutine(WaitUpdateXpVictory((tmp - ((a) * MngPlay.mng.logic.rankValue[j])) * 1.0f / MngPlay.mng.logic.rankValue[j], typeRankOld * 5 + stepRankOld, typeRank * 5 + stepRank));
                }
                else
                {
                    // XP beyond all four types pins the rank at type 3, step 4, with a full bar.
                    stepRank = 4;
                    typeRank = 3;
                    if (isGameOver)
                        StartCoroutine(WaitUpdateXpGameOver(1, typeRankOld * 5 + stepRankOld, typeRank * 5 + stepRank));
                    else
                        StartCoroutine(WaitUpdateXpVictory(1, typeRankOld * 5 + stepRankOld, typeRank * 5 + stepRank));
                }
                break;
            }
            typeRank++;
            tmp -= MngPlay.mng.logic.rankValue[j] * 5;
        }
        // Returned as floats in a Vector2; callers cast both back to int.
        return new Vector2(typeRank, stepRank);
    }

    /// <summary>
    /// Mutes the music, stops any iTween on the follow object and shows the end screen one second
    /// later through WaitGameOver. The video ad is requested at once, not after the delay.
    /// </summary>
    public void GameOver()
    {
        MngHome.mng.sound.music.volume = 0;
        MngHome.mng.sound.PlaySoundOneShot(9);
        iTween.Stop(MngPlay.mng.follow.gameObject);
        Invoke("WaitGameOver", 1);

        MngHome.mng.ads.ShowVideo();
    }

    void WaitGameOver()
    {
        animUI.Play("GameOver");
        // After a used continue, the continue option is removed and replay is shown in its place,
        // along with a fresh reward offer.
        if (checkContinue)
        {
            character.checkBegin = false;
            animContinue.enabled = false;
            continueObj.gameObject.SetActive(false);
            replayObj.SetActive(true);
            RewardGameOver();
            return;
        }
        // In level mode at 80 percent or more, half the time the skip-level button replaces the
        // reward.
        if (!MngLevel.infinite)
            if (percent >= 80)
            {
                if (UnityEngine.Random.Range(0, 1000) < 500)
                {
                    buttonRewardGameOver.gameObject.SetActive(false); skipLevel.SetActive(true);
                }
                else RewardGameOver();
            }
            else RewardGameOver();
        else RewardGameOver();
    }

    private void RewardGameOver()
    {
        // Below 10 percent, neither a reward nor skip-level is offered.
        if (percent >= 10)
        {
            buttonRewardGameOver.gameObject.SetActive(true);
            skipLevel.SetActive(false);
            int a;
            // The offer kind is a/100: 0 asks for a rating, 1 a rewarded ad and 2 a share. The
            // ranges make rating possible only before the rate dialog is marked rated, and sharing
            // only when signed in; a rated guest always gets 1. For example, not rated and signed
            // in draws 0..299, giving each kind a third.
            if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == false && MngHome.mng.login.type != TypeLogin.none)
            {
                a = Random.Range(0, 300);
            }
            else if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == false && MngHome.mng.login.type == TypeLogin.none)
            {
                a = Random.Range(0, 200);
            }
            else if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == true && MngHome.mng.login.type != TypeLogin.none)
            {
                a = Random.Range(100, 300);
            }
            else
            {
                a = 100;
            }
            a = a / 100;
            int index;
            // A second game over after a continue may pick another kind, so any reward object
            // still shown is hidden first.
            if ((index = System.Array.FindIndex(rewardObjGameOver, r => r.activeSelf)) >= 0)
            {
                rewardObjGameOver[index].SetActive(false);
            }
            rewardObjGameOver[a].SetActive(true);
            switch (a)
            {
                case 0:
                    // Amounts scale with percent; float Random.Range includes both ends and the
                    // cast truncates. At percent 40 the rating reward is 70 to 90 coins.
                    int v = (int)Random.Range((175 * percent / 100f), (225 * percent / 100f));
                    textRewardGameOver.text = "+" + v + " C";
                    coinReward = v;
                    // Listeners are cleared first so repeated offers on the same button don't
                    // stack handlers.
                    buttonRewardGameOver.onClick.RemoveAllListeners();
                    buttonRewardGameOver.onClick.AddListener(() =>
                    {
                        FindObjectOfType<RateBoxPrefabScript>().callBack.enabled = true;
                        RateBox.Instance.Rate();
                    });
                    break;
                case 1:
                    // At percent 50 this gives 10 to 15.5, truncated to 10..15.
                    int w = (int)Random.Range((20 * percent / 100f), (31 * percent / 100f));
                    textRewardGameOver.text = "+" + w + " C";
                    coinReward = w;
                    buttonRewardGameOver.onClick.RemoveAllListeners();
                    buttonRewardGameOver.onClick.AddListener(() =>
                    {
                        MngHome.mng.ads.ShowAd(true, 1);
                    });
                    break;
                default:
                    int q = (int)Random.Range((20 * percent / 100f), (31 * percent / 100f));
                    textRewardGameOver.text = "+" + q + " C";
                    coinReward = q;
                    buttonRewardGameOver.onClick.RemoveAllListeners();
                    buttonRewardGameOver.onClick.AddListener(() =>
                    {
                        // Kind 2 is only drawn when signed in, so one of the login types is set
                        // here.
                        if (MngHome.mng.login.type == TypeLogin.facebook)
                        {
                            MngHome.mng.login.fb.ShareLink();
                        }
                        else if (MngHome.mng.login.type == TypeLogin.twitter)
                        {
                            MngHome.mng.login.twitter.Share();
                        }
                    });
                    break;
            }
        }
        else
        {
            buttonRewardGameOver.gameObject.SetActive(false);
            skipLevel.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same offer selection as RewardGameOver, but the amounts don't scale by percent.
    /// Random.Range on ints excludes the upper end, giving 175..224 coins for rating and 20..30
    /// otherwise. The victory animation starts after the offer is set up.
    /// </summary>
    public void Victory()
    {
        MngHome.mng.sound.music.volume = 0;

        character.gameObject.layer = 11;
        MngHome.mng.sound.PlaySoundOneShot(8);
        MngHome.mng.ads.ShowVideo();
        int a;
        if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == false && MngHome.mng.login.type != TypeLogin.none)
        {
            a = Random.Range(0, 300);
        }
        else if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == false && MngHome.mng.login.type == TypeLogin.none)
        {
            a = Random.Range(0, 200);
        }
        else if (PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == true && MngHome.mng.login.type != TypeLogin.none)
        {
            a = Random.Range(100, 300);
        }
        else
        {
            a = 100;
        }
        a = a / 100;
        rewardObjVictory[a].SetActive(true);
        switch (a)
        {
            case 0:
                int v = UnityEngine.Random.Range(175, 225);
                textRewardVictory.text = "+" + v + " C";
                coinReward = v;
                buttonRewardVictory.onClick.RemoveAllListeners();
                buttonRewardVictory.onClick.AddListener(() =>
                {
                    FindObjectOfType<RateBoxPrefabScript>().callBack.enabled = true;
                    RateBox.Instance.Rate();
                });
                break;
            case 1:
                int w = UnityEngine.Random.Range(20, 31);
                textRewardVictory.text = "+" + w + " C";
                coinReward = w;
                buttonRewardVictory.onClick.RemoveAllListeners();
                buttonRewardVictory.onClick.AddListener(() =>
                {
                    MngHome.mng.ads.ShowAd(true, 1);
                });
                break;
            default:
                int q = UnityEngine.Random.Range(20, 31);
                textRewardVictory.text = "+" + q + " C";
                coinReward = q;
                buttonRewardVictory.onClick.RemoveAllListeners();
                buttonRewardVictory.onClick.AddListener(() =>
                {
                    if (MngHome.mng.login.type == TypeLogin.facebook)
                    {
                        MngHome.mng.login.fb.ShareLink();
                    }
                    else if (MngHome.mng.login.type == TypeLogin.twitter)
                    {
                        MngHome.mng.login.twitter.Share();
                    }
                });
                break;
        }
        animUI.Play("Victory");
    }

    /// <summary>
    /// Animates the game over rank bar from the fill saved last time to the new fill; here percent
    /// is that fill and hides the field of the same name. Each rank-up fills the bar, plays the
    /// animRank state named by the new flat rank index and waits until ExitRank deactivates
    /// animRank. The saved fill is keyed by login type, so guest and signed-in bars are kept apart.
    /// </summary>
    IEnumerator WaitUpdateXpGameOver(float percent, int rankOld, int rankCurrent)
    {
        percentRankGameOver.fillAmount = PlayerPrefs.GetFloat("PercentRank" + MngHome.mng.login.type.ToString());

        if (rankOld < rankCurrent)
        {
            for (int i = rankOld; i < rankCurrent; i++)
            {
                // Steps of 0.02 every 0.02 seconds, so a full bar takes about a second.
                while (percentRankGameOver.fillAmount < 0.98f)
                {
                    percentRankGameOver.fillAmount += 0.02f;

                    yield return new WaitForSeconds(0.02f);
                }

                animRank.gameObject.SetActive(true);
                animRank.Play((i + 1).ToString());
                percentRankGameOver.fillAmount = 0;

                while (animRank.gameObject.activeInHierarchy)
                {
                    yield return new WaitForSeconds(0.02f);
                }
            }
        }
        //pnl rank
        float tmp = percent - 0.02f;
        // Stops one step short of the target and then sets it exactly, so the bar never
        // overshoots.
        while (percentRankGameOver.fillAmount < tmp)
        {
            percentRankGameOver.fillAmount += 0.02f;

            yield return new WaitForSeconds(0.02f);
        }
        percentRankGameOver.fillAmount = percent;
        PlayerPrefs.SetFloat("PercentRank" + MngHome.mng.login.type.ToString(), percent);

        // The continue prompt only animates if no continue has been used.
        if (!checkContinue)
        {
            animContinue.enabled = true;
            animContinue.Play("Continue");
        }

        // Level mode shows dertXpContinue converted by the level's coin count; endless shows it
        // raw.
        if (!MngLevel.infinite)
            plusIpGameOver.text = "+" + Mathf.RoundToInt(((float)dertXpContinue / MngPlay.mng.level.info.coin.Length) * 37.5f) + " Xp";
        else
            plusIpGameOver.text = "+" + dertXpContinue + " Xp";

        // The rank label is the first threshold at or above the score ratio clamped to 0..1; for
        // example, score 30 with countCoinTmp 40 gives 0.75. rankLevelValue needs an entry of at
        // least 1, or FindIndex returns -1 for a full score.
        int index = System.Array.FindIndex<float>(MngPlay.mng.logic.rankLevelValue, l => l >= Mathf.Clamp((float)character.score / MngPlay.mng.level.countCoinTmp, 0, 1));
        rankLevelTextGameOver.text = MngPlay.mng.logic.rankLevelString[index];
        rankLevelObjGameOver.SetActive(MngPlay.mng.logic.rankLevelBool[index]);

        // From here on, Continue acts at once. A tap made while the bar was still animating was
        // only recorded in tapToContine and is carried out just below.
        checkEnd = true;

        if (tapToContine)
        {
            tapToContine = false;
            checkContinue = true;
            MngHome.mng.ads.ShowAd(true, 3);
        }
    }

    /// <summary>
    /// Victory version of the same bar animation. It doesn't touch the continue prompt and adds the
    /// first-clear bonus tmpXp to the XP shown.
    /// </summary>
    IEnumerator WaitUpdateXpVictory(float percent, int rankOld, int rankCurrent)
    {
        percentRankVitory.fillAmount = PlayerPrefs.GetFloat("PercentRank" + MngHome.mng.login.type.ToString());

        if (rankOld < rankCurrent)
        {
            for (int i = rankOld; i < rankCurrent; i++)
            {
                while (percentRankVitory.fillAmount < 0.98f)
                {
                    percentRankVitory.fillAmount += 0.02f;

                    yield return new WaitForSeconds(0.02f);
                }

                animRank.gameObject.SetActive(true);
                animRank.Play((i + 1).ToString());
                percentRankVitory.fillAmount = 0;

                while (animRank.gameObject.activeInHierarchy)
                {
                    yield return new WaitForSeconds(0.02f);
                }
            }
        }
        //pnl rank
        float tmp = percent - 0.02f;
        while (percentRankVitory.fillAmount < tmp)
        {
            percentRankVitory.fillAmount += 0.02f;

            yield return new WaitForSeconds(0.02f);
        }
        percentRankVitory.fillAmount = percent;
        PlayerPrefs.SetFloat("PercentRank" + MngHome.mng.login.type.ToString(), percent);

        plusIpVitory.text = "+" + (Mathf.RoundToInt(((float)dertXpContinue / MngPlay.mng.level.info.coin.Length) * 37.5f) + tmpXp) + " Xp";

        int index = System.Array.FindIndex<float>(MngPlay.mng.logic.rankLevelValue, l => l >= Mathf.Clamp((float)character.score / MngPlay.mng.level.countCoinTmp, 0, 1));
        rankLevelVitory.text = MngPlay.mng.logic.rankLevelString[index];
        rankLevelObjVitory.SetActive(MngPlay.mng.logic.rankLevelBool[index]);

        // Every fifth level, until the rate dialog is marked rated, the enjoying step of the rate
        // popup opens.
        if (MngLevel.indexLevel % 5 == 0 && PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated == false)
        {
            popupRate.SetActive(true);
            enjoying.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the character; in the tutorial it also plays the swipe-left hint.
    /// </summary>
    void Begin()
    {
        character.Begin();

        if (MngLevel.isTutorial)
            animUI.Play("TutorialSwipeLeft");
    }

    public void Ready()
    {
        animUI.Play("Ready");
    }

    /// <summary>
    /// Hides the rank-up animation, which lets a waiting rank bar coroutine go on, and sets
    /// timeScale back to 1.
    /// </summary>
    public void ExitRank()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        Time.timeScale = 1;
        animRank.gameObject.SetActive(false);
    }

    public void Home()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        Loading.loading.LoadScene("Home");
    }

    public void Rate()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        popupRate.SetActive(true);
        enjoying.SetActive(true);
    }

    /// <summary>
    /// coinReward is reset to 0 before sharing. Signed-in users share through their own network;
    /// guests get the platform share sheet with a fixed message, image and store link.
    /// </summary>
    public void Share()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        coinReward = 0;
        if (MngHome.mng.login.type == TypeLogin.facebook)
        {
            MngHome.mng.login.fb.ShareLink();
        }
        else if (MngHome.mng.login.type == TypeLogin.twitter)
        {
            MngHome.mng.login.twitter.Share();
        }
        else
        {
            NativeShare.Share("Check out this game", "https://media.example/share-image.jpg", "https://play.google.com/store/apps/details?id=com.example.game", string.Empty);
        }
    }

    /// <summary>
    /// Advances the static level index before reloading the scene, so Awake reads the next level.
    /// </summary>
    public void Next()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngLevel.indexLevel++;
        Loading.loading.LoadScene("Gameplay");
    }

    /// <summary>
    /// Ignored while a tapped continue is waiting, so the scene isn't reloaded under it.
    /// </summary>
    public void Replay()
    {
        if (!tapToContine)
        {
            MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
            Loading.loading.LoadScene("Gameplay");
        }
    }

    bool check;
    bool checkEnd;
    bool tapToContine;
    /// <summary>
    /// Works in two phases. Before the game over rank coroutine sets checkEnd, a tap only sets
    /// tapToContine; afterwards it marks the continue as used and requests ad 3 directly.
    /// </summary>
    public void Continue()
    {
        if (checkEnd)
        {
            MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
            checkContinue = true;
            MngHome.mng.ads.ShowAd(true, 3);
        }
        else
        {
            if (!tapToContine)
            {
                tapToContine = true;
                MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
            }
        }
    }

    public void ExitToMode()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.ExitToMode();
        Loading.loading.LoadScene("Home");
    }

    /// <summary>
    /// Opens the upgrade panel and shows the coin balance from the same store the payouts write to:
    /// PlayerPrefs for guests and infoUser when signed in.
    /// </summary>
    public void Upgrade()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngPlay.mng.logic.upgrade.gameObject.SetActive(true);
        MngPlay.mng.logic.upgrade.anim.Play("Upgrade");
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            MngPlay.mng.logic.upgrade.coin.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
        }
        else
        {
            MngPlay.mng.logic.upgrade.coin.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
        }
    }

    public void MoreCoin()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        animMoreCoin.gameObject.SetActive(true);
        animMoreCoin.Play("MoreCoin");
    }
    /// <summary>
    /// Only plays the exit animation; animMoreCoin stays active.
    /// </summary>
    public void ExitMoreCoin()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        animMoreCoin.Play("ExitMoreCoin");
    }

    /// <summary>
    /// Skip level, item reward and coin reward each request a rewarded ad with their own code (0, 2
    /// and 4); the game over offer uses 1 and continue uses 3.
    /// </summary>
    public void SkipLevel()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);

        MngHome.mng.ads.ShowAd(true, 0);
    }

    public void RewardItem()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.ads.ShowAd(true, 2);
    }

    /// <summary>
    /// Each purchase button plays the click sound and forwards to the purchaser.
    /// </summary>
    public void Buy099()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.purchaser.Buy099();
    }
    public void Buy299()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.purchaser.Buy299();
    }
    public void Buy499()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.purchaser.Buy499();
    }
    public void Buy899()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.purchaser.Buy999();
    }
    public void Buy2499()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.purchaser.Buy2499();
    }

    public void RewardCoin()
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.ads.ShowAd(true, 4);
    }

    /// <summary>
    /// Opens the given address in the in-app web view.
    /// </summary>
    public void LoadLink(string url)
    {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        MngHome.mng.webView.LoadUrl(url);
    }

    /// <summary>
    /// Rate popup flow: enjoying leads to rate on yes or to feedback on no. Feedback yes opens the
    /// text form, whose send shows a thank-you closed by OkThankYou, and every no or cancel closes
    /// the whole popup.
    /// </summary>
    public void EnjoyingYes()
    {
        rate.SetActive(true);
        enjoying.SetActive(false);
    }

    public void EnjoyingNo()
    {
        feedback.SetActive(true);
        enjoying.SetActive(false);
    }

    /// <summary>
    /// Requests the rating before closing the popup.
    /// </summary>
    public void RateYes()
    {
        RateBox.Instance.Rate();
        rate.SetActive(false);
        popupRate.SetActive(false);
    }

    public void RateNo()
    {
        rate.SetActive(false);
        popupRate.SetActive(false);
    }

    public void FeedbackYes()
    {
        feedbackTable.SetActive(true);
        feedback.SetActive(false);
    }

    public void FeedbackNo()
    {
        feedback.SetActive(false);
        popupRate.SetActive(false);
    }

    public void CancleFeedback()
    {
        feedbackTable.SetActive(false);
        popupRate.SetActive(false);
    }

    /// <summary>
    /// Sends the typed text as-is through the clan service.
    /// </summary>
    public void SendFeedback()
    {
        feedbackTable.SetActive(false);
        thankYouFeedback.SetActive(true);
        MngHome.mng.clan.Feedback(contentFeedback.text);
    }

    public void OkThankYou()
    {
        popupRate.SetActive(false);
        thankYouFeedback.SetActive(false);
    }

    /// <summary>
    /// Fixed-page buttons that open a site in the same in-app web view.
    /// </summary>
    public void Web()
    {
        MngHome.mng.webView.LoadUrl("http://www.google.com");
    }

    public void Youtube()
    {
        MngHome.mng.webView.LoadUrl("https://www.youtube.com");
    }

    public void Facebook()
    {
        MngHome.mng.webView.LoadUrl("https://www.facebook.com");
    }

    public void Twiter()
    {
        MngHome.mng.webView.LoadUrl("https://twitter.com/");
    }
}
