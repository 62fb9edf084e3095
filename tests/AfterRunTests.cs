/*
 * Plays runs through the Game object by command strings and checks what the game-over screen
 * offers and pays: a reward scaled to the reached percent, continue and replay, level skipping,
 * ad, rate and share rewards, in-run upgrades, coin packs, stored feedback and the ad cadence.
 * Most tests start from GameOverAtHalf and then read state back through Get, Text and Prefs paths
 * or the printed output from Said. Ad and store outcomes are fixed by setting the static
 * Advertisement.result and OpenIAB.pays before a press, and UnityEngine.Random.InitState reseeds
 * the rolls where a test needs one reward kind.
 */
using System;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AfterRunTests
{
    // Level 1 steered into the barrier just past the 50% marker.
    static Game GameOverAtHalf(string fbUser = null)
    {
        // With a Facebook user the login is pressed and given a second before the run, so rewards
        // that need an account can be paid.
        var game = new Game(fbUser);
        if (fbUser != null) game.Do("press Home.LoginFb").Wait(1);
        // After 5.8 s the finger goes down at x 540, the middle of the 1080-pixel screen, then
        // moves to x 886; three more seconds let the hit and the game-over screen play out.
        return game.Run(0).Wait(5.8f).Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(3);
    }

    [Fact]
    public void AGameOverAtHalfOffersARewardScaledToHalf()
    {
        Game game = GameOverAtHalf();
        Assert.Equal(50, (int)game.Get("MngUI.percent"));
        int reward = (int)game.Get("MngUI.coinReward");
        // When reward object 0, the rate offer, is shown the coins must lie in 87 to 112,
        // otherwise in 10 to 15.
        if (((GameObject)game.Get("MngUI.rewardObjGameOver.0")).activeSelf) Assert.InRange(reward, 87, 112);
        else Assert.InRange(reward, 10, 15);
        Assert.True((bool)game.Get("MngUI.buttonRewardGameOver.gameObject.activeSelf"));
    }

    [Fact]
    public void ContinueRevivesTheRunWithABigShieldAndASecondGameOverOffersOnlyReplay()
    {
        var game = new Game();
        // The same steering as GameOverAtHalf, but started at 2.5 s, so the game-over comes
        // earlier in the level.
        game.Run(0).Wait(2.5f).Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(3);
        Assert.Equal("GameOver", game.Text("MngUI.animUI.currentState"));
        game.Do("press MngUI.Continue").Wait(2);
        Assert.True((bool)game.Get("Character.gameObject.activeSelf"));
        Assert.True((bool)game.Get("Character.checkBegin"));
        Assert.True((bool)game.Get("Character.isShield"));
        // Eight seconds with no input end the revived run again, and this time continue is hidden
        // and only replay is offered.
        game.Wait(8);
        Assert.Equal("GameOver", game.Text("MngUI.animUI.currentState"));
        Assert.True((bool)game.Get("MngUI.replayObj.activeSelf"));
        Assert.False((bool)game.Get("MngUI.continueObj.gameObject.activeSelf"));
    }

    [Fact]
    public void SkippingALevelUnlocksAndLoadsTheNextOne()
    {
        // The 0.2 s wait lets the next level load before the unlock pref and the level title are
        // read.
        Game game = GameOverAtHalf().Do("press MngUI.SkipLevel").Wait(0.2f);
        Assert.Equal(2, game.Prefs("LevelUnlock"));
        Assert.Equal("Level 2", game.Text("MngUI.levelBegin.text"));
    }

    [Fact]
    public void AFinishedRewardAdPaysItsCoinsAndASkippedOnePaysNothing()
    {
        Game game = GameOverAtHalf();
        // Both are read first, because the coins paid must equal the reward offered at game-over.
        int before = game.Prefs("Coin"), reward = (int)game.Get("MngUI.coinReward");
        // The same press is made twice, first with the ad forced to end Skipped and then Finished;
        // only the second may add the reward.
        Advertisement.result = ShowResult.Skipped;
        game.Do("press Ads.ShowAd True 1").Wait(0.1f);
        Assert.Equal(before, game.Prefs("Coin"));
        Advertisement.result = ShowResult.Finished;
        game.Do("press Ads.ShowAd True 1").Wait(0.1f);
        Assert.Equal(before + reward, game.Prefs("Coin"));
    }

    // Rolls the game-over reward again until it is the kind asked for: 0 rate, 1 ad, 2 share.
    static Game Offering(Game game, int kind)
    {
        // The wanted object is checked before any reroll, so one already shown needs no press;
        // otherwise seeds 0, 1, 2 and so on are tried, and the first whose roll shows that kind
        // ends the loop.
        for (int seed = 0; !((GameObject)game.Get("MngUI.rewardObjGameOver." + kind)).activeSelf; seed++)
        {
            UnityEngine.Random.InitState(seed);
            game.Do("press MngUI.RewardGameOver");
        }
        return game;
    }

    [Fact]
    public void RatingForTheRateRewardPaysItsCoins()
    {
        Game game = Offering(GameOverAtHalf(), 0);
        int before = game.Prefs("Coin"), reward = (int)game.Get("MngUI.coinReward");
        // Pressing the rate reward must print the open URL line, pay the reward and mark the
        // RateBox dialog as rated.
        string said = game.Said("press MngUI.buttonRewardGameOver.onClick.Invoke");
        Assert.Contains("open URL:", said);
        Assert.Equal(before + reward, game.Prefs("Coin"));
        Assert.True(PaperPlaneTools.RateBox.Instance.Statistics.DialogIsRated);
    }

    [Fact]
    public void AFinishedShareForTheShareRewardPaysItsCoinsButACancelledOneOrOneFromHomeNothing()
    {
        Game game = Offering(GameOverAtHalf("1001 Ann"), 2);
        // The share reward is counted in the signed-in user's record, clan.infoUser.coin, not in
        // the Coin pref.
        int before = MngHome.mng.clan.infoUser.coin, reward = (int)game.Get("MngUI.coinReward");
        // Without a user the share can't finish, so this press pays nothing; with 1001 Ann
        // restored, the next press prints the facebook share line and pays once.
        game.User(null);
        game.Do("press MngUI.buttonRewardGameOver.onClick.Invoke");
        Assert.Equal(before, MngHome.mng.clan.infoUser.coin);
        game.User("1001 Ann");
        Assert.Contains("facebook share", game.Said("press MngUI.buttonRewardGameOver.onClick.Invoke"));
        Assert.Equal(before + reward, MngHome.mng.clan.infoUser.coin);
        // A share made from the home screen pays nothing more.
        game.Do("press MngUI.Home").Wait(0.2f).Do("press Home.Share");
        Assert.Equal(before + reward, MngHome.mng.clan.infoUser.coin);
    }

    [Fact]
    public void AnUpgradeInARunCostsItsPriceAndOneTooDearIsRefused()
    {
        var game = new Game();
        // With 150 coins the first Bullet level costs 100 and leaves 50, short of the next price
        // of 250, so the second Up is refused.
        PlayerPrefs.SetInt("Coin", 150);
        game.Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#1.Play").Wait(0.1f).Do("press MngUI.Upgrade").Wait(0.1f);
        Assert.Equal("150", game.Text("Upgrade.coin.text"));
        game.Do("press Upgrade.Up", "press Upgrade.Up");
        Assert.Equal(1, game.Prefs("Bullet"));
        Assert.Equal(50, game.Prefs("Coin"));
        game.Do("press Upgrade.Exit").Wait(0.6f);
        Assert.False((bool)game.Get("MngPlay.mng.logic.upgrade.gameObject.activeSelf"));
    }

    [Fact]
    public void APackPurchasePaysNothingUnlessTheStorePays()
    {
        var game = new Game();
        // The store doesn't pay yet, so the first Buy099 press adds nothing; once OpenIAB.pays is
        // set the same press adds 1000, shown as 1k on the profile.
        game.Do("press Home.Buy099");
        Assert.Equal(0, game.Prefs("Coin"));
        OpenIAB.pays = true;
        game.Do("press Home.Buy099");
        Assert.Equal(1000, game.Prefs("Coin"));
        Assert.Equal("1k", game.Text("Home.coinProfile.text"));
    }

    [Fact]
    public void TheCoinAdInARunAddsTwentyAndRefreshesTheVisibleLabel()
    {
        var game = new Game();
        // The coin ad pays 20, and the Upgrade panel's label must already show the new total.
        game.Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#1.Play").Wait(0.1f).Do("press MngUI.RewardCoin").Wait(0.1f);
        Assert.Equal(20, game.Prefs("Coin"));
        Assert.Equal("20", game.Text("Upgrade.coin.text"));
    }

    [Fact]
    public void SentFeedbackIsStored()
    {
        var game = new Game();
        // Rate, No to enjoying, Yes to feedback, typed text and Send walk the feedback dialog; the
        // text must then be in app42-storage.json under Application.persistentDataPath.
        game.Do("press MngHome.mng.home.Rate", "press Home.EnjoyingNo", "press Home.FeedbackYes", "set Home.contentFeedback.text Too hard", "press Home.SendFeedback");
        Assert.True((bool)game.Get("Home.thankYouFeedback.activeSelf"));
        Assert.Contains("Too hard", File.ReadAllText(Path.Combine(Application.persistentDataPath, "app42-storage.json")));
    }

    [Fact]
    public void ASkippableAdPlaysOnEveryThirdCall()
    {
        var game = new Game();
        // Six calls must give exactly two videos, the third and the sixth, counted as pieces of
        // the output split on the ad shown line, less one.
        string said = game.Said(Enumerable.Repeat("press Ads.ShowVideo", 6).ToArray());
        Assert.Equal(2, said.Split("ad shown: video").Length - 1);
    }

    [Fact]
    public void AtEightyPercentAGameOverOffersSkipOrRewardBelowTenNothing()
    {
        Game game = GameOverAtHalf();
        // At 80% the offer is random, so in twenty rolls of WaitGameOver the skip and the reward
        // button must each appear at least once; at 9% neither may appear.
        game.Do("set MngUI.percent 80");
        bool skip = false, reward = false;
        for (int i = 0; i < 20; i++)
        {
            game.Do("press MngUI.WaitGameOver");
            skip |= (bool)game.Get("MngUI.skipLevel.activeSelf");
            reward |= (bool)game.Get("MngUI.buttonRewardGameOver.gameObject.activeSelf");
        }
        Assert.True(skip && reward);
        game.Do("set MngUI.percent 9", "press MngUI.WaitGameOver");
        Assert.False((bool)game.Get("MngUI.skipLevel.activeSelf") || (bool)game.Get("MngUI.buttonRewardGameOver.gameObject.activeSelf"));
    }
}
