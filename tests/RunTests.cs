/*
 * Plays runs through Game and checks endless mode, tilt steering, the tutorial, shots, shields,
 * magnet, boost and the booster shop. Begun starts a run in the given mode and waits until play
 * has begun. Tests take pooled objects from MngPool and set them up by hand, then check that the
 * pool reuses them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void AnEndlessRunChainsSectionsAndItsGameOverPaysXpInfiniteOnce()
    {
        var game = new Game();
        game.Run(2).Wait(4.5f);
        // The section percent stays at 0 until 4.5 in and reads 5 one second later.
        Assert.Equal(0, (int)game.Get("MngUI.percent"));
        game.Wait(1);
        Assert.Equal(5, (int)game.Get("MngUI.percent"));
        Assert.Equal(8.35f, (float)game.Get("Follow.speed"), 3);
        int bonus = (int)game.Get("MngUI.xpInfinite");
        Assert.True(bonus > 0);
        game.Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(4);
        Assert.Equal("GameOver", game.Text("MngUI.animUI.currentState"));
        int score = (int)game.Get("Character.score"), coins = (int)game.Get("MngPlay.mng.level.countCoinTmp");
        // After game over, xpInfinite reads as the negative of the section part of the pay, so
        // negating it gives that part back.
        int section = -(int)game.Get("MngUI.xpInfinite");
        // The Xp paid is score times 37.5 over the level's coin count, rounded, plus the earlier
        // bonus and the section part.
        Assert.Equal(Mathf.RoundToInt(score * 37.5f / coins) + bonus + section, game.Prefs("Xp"));
        int xp = game.Prefs("Xp");
        game.Do("press MngUI.Continue", "touch up").Wait(1).Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(8);
        Assert.Equal("GameOver", game.Text("MngUI.animUI.currentState"));
        // Continuing and crashing again must keep the same score and must not pay the Xp again.
        Assert.Equal(score, (int)game.Get("Character.score"));
        Assert.Equal(xp, game.Prefs("Xp"));
    }

    [Fact]
    public void ATiltRunSteersByTheAccelerometer()
    {
        var game = new Game();
        game.Run(1).Wait(2);
        Assert.True(MngLevel.isTilt);
        game.Do("tilt 0.1").Wait(0.5f).Do("tilt 0");
        float x = ((Vector3)game.Get("Character.transform.position")).x;
        // Tilting by 0.1 for half a second moves the character to between 1 and 1.6 on x.
        Assert.InRange(x, 1f, 1.6f);
        game.Wait(1);
        // After the tilt goes back to 0, x holds to three decimals.
        Assert.Equal(x, ((Vector3)game.Get("Character.transform.position")).x, 3);
    }

    [Fact]
    public void ANewInstallsFirstRunIsTheTutorialAndThenANormalRun()
    {
        var game = new Game(tutorial: true);
        game.Run(0);
        Assert.Equal("Tutorial", game.Text("MngUI.levelBegin.text"));
        // The tutorial hides the booster panel.
        Assert.False((bool)game.Get("MngUI.boosters.0.transform.parent.gameObject.activeSelf"));
        game.Wait(2).Do("touch 540 300", "press Character.TapDown", "touch 450 300").Wait(0.1f).Do("press Character.TapUp", "touch up").Wait(0.2f);
        // A swipe right after the swipe left shown above, checked halfway through by the
        // TutorialSwipeRight state.
        game.Do("touch 540 300", "press Character.TapDown", "touch 100 300").Wait(0.1f);
        Assert.Equal("TutorialSwipeRight", game.Text("MngUI.animUI.currentState"));
        Assert.True(((Vector3)game.Get("Follow.transform.position")).y > 1);
        game.Do("touch 600 300").Wait(0.2f);
        // Releasing the last touch ends the tutorial, starts level 1 and stores Tutorial as 1, so
        // it is shown only once.
        Assert.Equal("Level 1", game.Text("MngUI.levelBegin.text"));
        Assert.Equal(1, game.Prefs("Tutorial"));
    }

    static Game Begun(int mode = 0)
    {
        var game = new Game();
        // Waits 1.7 after starting so the character is moving before the test acts.
        return game.Run(mode).Wait(1.7f);
    }

    [Fact]
    public void AShotClearsABarrierWithTheEnemyDieEffectButNotACoin()
    {
        Game game = Begun().Wait(0.8f);
        var pool = (MngPool)game.Get("MngPlay.mng.pool");
        GameObject barrier = pool.listBarrier.First(b => b.gameObject.activeSelf).gameObject;
        GameObject coin = pool.GetCoin();
        Vector3 from = ((Character)game.Get("MngPlay.mng.ui.character")).transform.position;
        // The coin sits halfway between the character and the barrier, right in the bullet's path,
        // so the test shows that bullets pass through coins.
        coin.transform.position = from + (barrier.transform.position - from) * 0.5f;
        coin.SetActive(true);
        pool.GetBullet().Shoot(barrier.transform.position - from);
        game.Wait(0.75f);
        Assert.False(barrier.activeSelf);
        Assert.True(coin.activeSelf);
        Assert.Contains(Engine.All(), g => g.name == "EnemyDieEffect(Clone)" && g.activeSelf);
    }

    [Fact]
    public void AShieldSurvivesABarrierUntilItsTimerEnds()
    {
        // ShieldBig 3 gives a 3 long shield before steering into the barrier, so the crash at
        // about 2.5 in is absorbed.
        Game game = Begun().Do("press Character.ShieldBig 3", "touch 540 300", "press Character.TapDown", "touch 886 300").Wait(2.5f);
        Assert.True((bool)game.Get("Character.gameObject.activeSelf"));
        // An absorbed hit leaves a collision effect placed above y 0.
        Assert.Contains(((MngEffect)game.Get("MngPlay.mng.effect")).listEffectCollisionBarier, e => e.transform.position.y > 0);
        game.Wait(3);
        Assert.False((bool)game.Get("Character.gameObject.activeSelf"));
    }

    [Fact]
    public void AShieldPickedUpWhileTheLastOneFadesLastsItsFullTimeAndThePoolReusesThePickup()
    {
        Game game = Begun();
        var pool = (MngPool)game.Get("MngPlay.mng.pool");
        for (int i = 0; i < 2; i++)
        {
            GameObject shield = pool.GetItem(0);
            shield.transform.position = ((Character)game.Get("MngPlay.mng.ui.character")).transform.position;
            shield.SetActive(true);
            // The second shield is picked up 3.5 after the first, while the first is fading, and
            // the crash 2.6 later shows it still lasts its full time.
            game.Wait(i == 0 ? 3.5f : 0.6f);
        }
        // Only one Shield clone exists, so the second pickup reused the pooled one.
        Assert.Single(Engine.All(), g => g.name == "Shield(Clone)");
        game.Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(2);
        Assert.True((bool)game.Get("Character.gameObject.activeSelf"));
    }

    [Fact]
    public void ACollisionEffectIsFreedOffScreenSoAShieldAbsorbsMoreThanFiveBarriers()
    {
        Game game = Begun(2).Do("touch 540 300", "press Character.TapDown");
        // Six rounds of steering right and left, each with a long new shield. A run of absorbed
        // hits must not throw once effects have been freed.
        string said = game.Said(Enumerable.Range(0, 6).SelectMany(i => new[] { "press Character.ShieldBig 100", "touch 886 300", "wait 2", "touch 100 300", "wait 2" }).ToArray());
        Assert.DoesNotContain("Exception", said);
        Assert.True((bool)game.Get("Character.gameObject.activeSelf"));
    }

    [Fact]
    public void AMagnetPullsCoinsIn()
    {
        Game game = Begun().Do("touch 540 300", "press Character.TapDown", "touch 386 300", "press Character.Magnet").Wait(3);
        // A swipe to 386 moves the character to x -0.8, where the magnet can pull at least 3 coins
        // in.
        Assert.Equal(-0.8f, ((Vector3)game.Get("Character.transform.position")).x, 2);
        Assert.True((int)game.Get("Character.score") >= 3);
    }

    [Fact]
    public void ABoostPassesBarriersAndEndsInAShortShield()
    {
        Game game = Begun().Do("press Character.ShieldBig 2.5", "press Character.Accelerated", "touch 540 300", "press Character.TapDown", "touch 886 300").Wait(0.2f);
        // During the boost the character is on layer 11, and 3.3 later it is back on 8.
        Assert.Equal(11, (int)game.Get("Character.gameObject.layer"));
        game.Wait(3.3f);
        Assert.Equal(8, (int)game.Get("Character.gameObject.layer"));
        game.Wait(1.2f);
        // The crash that follows is absorbed by the 2.5 shield that starts after the boost.
        Assert.True((bool)game.Get("Character.gameObject.activeSelf"));
    }

    [Fact]
    public void ABoosterBoughtShowsItsButtonAndOneTooDearIsRefused()
    {
        var game = new Game();
        PlayerPrefs.SetInt("Coin", 150);
        game.Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#1.Play").Wait(0.1f);
        game.Do("press Booster#1.Buy");
        // The first booster costs 100, taking 150 down to 50.
        Assert.Equal(50, game.Prefs("Coin"));
        Assert.True((bool)game.Get("Booster#1.button.gameObject.activeSelf"));
        game.Do("press Booster#2.Buy");
        // The second booster costs more than the 50 left, so the coins stay the same and its
        // button stays hidden.
        Assert.Equal(50, game.Prefs("Coin"));
        Assert.False((bool)game.Get("Booster#2.button.gameObject.activeSelf"));
        game.Do("press MngUI.Ready");
        // Pressing Ready hides the shop panel, but a bought booster keeps its button for the run.
        Assert.False((bool)game.Get("Booster#1.transform.parent.gameObject.activeSelf"));
        Assert.True((bool)game.Get("Booster#1.button.gameObject.activeSelf"));
    }
}
