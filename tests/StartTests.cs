/*
 * Checks the Home coin label, which shows 1234 saved coins as 1.2k after Home is loaded again.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void HomeShowsSavedCoinsThroughNumberToString()
    {
        var game = new Game();
        Assert.Equal("0", game.Text("Home.coinProfile.text"));
        Assert.Equal("Your Name", game.Text("Home.nickName.text"));
        PlayerPrefs.SetInt("Coin", 1234);
        game.Do("press Loading.LoadScene Home").Wait(0.1f);
        Assert.Equal("1.2k", game.Text("Home.coinProfile.text"));
    }
}
