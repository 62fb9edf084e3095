/*
 * Plays level 1 and checks what a run pays: victory, game over, a locked level and the unlock
 * bonus. PlayLevel sets the unlock before pressing through Home, so each test starts already in a
 * level. The last test calls the private MathRank through reflection to check how Xp maps to a
 * rank.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Stores the unlock before opening the level list, so the chosen level's Play button is
    /// enabled rather than locked.
    /// </summary>
    static Game PlayLevel(int level)
    {
        var game = new Game();
        PlayerPrefs.SetInt("LevelUnlock", level);
        return game.Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#" + level + ".Play").Wait(0.1f).Do("press MngUI.Ready");
    }

    [Fact]
    public void UntouchedLevelOneEndsInVictoryAndUnlocksLevelTwo()
    {
        Game game = PlayLevel(1).Wait(14);
        Assert.Equal("Victory", game.Text("MngUI.animUI.currentState"));
        Assert.Equal(2, game.Prefs("LevelUnlock"));
        // Xp is 38 for the level plus 20 because level 1 was the newest unlocked level.
        Assert.Equal(11, game.Prefs("Coin"));
        Assert.Equal(38 + 20, game.Prefs("Xp"));
    }

    [Fact]
    public void SteeringIntoABarrierEndsInGameOverAndPaysWhatTheRunEarned()
    {
        Game game = PlayLevel(1).Wait(3.7f).Do("touch 540 300", "press Character.TapDown", "touch 886 300").Wait(0.3f);
        // The score is read 0.3 after the swipe, before the collision, which the later Wait(3)
        // lets happen.
        Assert.Equal(1, (int)game.Get("Character.score"));
        game.Wait(3);
        Assert.False((bool)game.Get("Character.gameObject.activeSelf"));
        Assert.Equal("GameOver", game.Text("MngUI.animUI.currentState"));
        Assert.Equal(1, game.Prefs("Coin"));
        Assert.Equal(3, game.Prefs("Xp"));
        // A lost run must not raise LevelUnlock.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlock"));
    }

    [Fact]
    public void ALockedLevelStartsNothing()
    {
        // Without a stored unlock, only level 1 can be played, so pressing level 2 has to leave
        // the scene on Home.
        var game = new Game().Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#2.Play").Wait(0.1f);
        Assert.Equal("Home", Engine.sceneName);
        Assert.True(((GameObject)game.Get("ElementLevel#2.lockLevel")).activeSelf);
    }

    [Fact]
    public void TheUnlockBonusIsPaidOnlyForTheNewestLevel()
    {
        Game game = PlayLevel(2);
        game.Do("press MngUI.Home").Wait(0.1f).Do("press Home.SelectMode 0").Wait(1).Do("press ElementLevel#1.Play").Wait(0.1f).Do("press MngUI.Ready").Wait(14);
        Assert.Equal("Victory", game.Text("MngUI.animUI.currentState"));
        Assert.Equal(2, game.Prefs("LevelUnlock"));
        // Level 2 is already unlocked, so replaying level 1 pays its 38 Xp without the 20 bonus.
        Assert.Equal(38, game.Prefs("Xp"));
    }

    [Theory]
    [InlineData(0, 0, -1)]
    [InlineData(100, 0, 0)]
    [InlineData(499, 0, 3)]
    [InlineData(500, 0, 4)]
    [InlineData(700, 1, 0)]
    [InlineData(100000, 3, 4)]
    public void MathRankSplitsXpIntoTiersOfFiveSteps(int xp, int typeRank, int stepRank)
    {
        Game game = PlayLevel(1);
        MethodInfo mathRank = typeof(MngUI).GetMethod("MathRank", BindingFlags.NonPublic | BindingFlags.Instance);
        var rank = (Vector2)mathRank.Invoke(game.Get("MngPlay.mng.ui"), new object[] { xp, 0, -1, true });
        Assert.Equal(new Vector2(typeRank, stepRank), rank);
    }
}
