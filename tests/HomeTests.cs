/*
 * Checks the home screen: buying characters and skills, choosing the character a run shows,
 * upgrades, the profile rank, saved settings, panel switching, and two helpers, NumberToString and
 * the private Home.MathRank. Shop sets the Coin pref and opens the shop, and Turn moves the
 * selection wheel to an item and asks for its price. The buy button's colour then tells whether
 * the item can be bought, is too dear or is already owned.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// White can be bought, black is too dear, and white at alpha 0.45 is already owned.
    /// </summary>
    static readonly Color Buyable = new Color(1, 1, 1, 1), TooDear = new Color(0, 0, 0, 1), Owned = new Color(1, 1, 1, 0.45f);

    static Game Shop(int coins)
    {
        var game = new Game();
        PlayerPrefs.SetInt("Coin", coins);
        return game.Do("press Home.Shop").Wait(0.5f);
    }

    /// <summary>
    /// Each item is 24 degrees about z, so item 2 sits at 48; a second passes before DisplayPrice
    /// reads the item there.
    /// </summary>
    static Game Turn(Game game, int item) =>
        game.Do("set Spin.transform.localEulerAngles 0,0," + item * 24).Wait(1).Do("press Shop.DisplayPrice");

    [Fact]
    public void BuyingACharacterTakesItsPriceAndOwnsItButOneTooDearCannotBeBought()
    {
        // Item 2 costs 1000, so 1200 leaves 200 and Character becomes "0 2", the free hero 0 plus
        // item 2; item 3 then costs more than the 200 left.
        Game game = Turn(Shop(1200), 2);
        Assert.Equal("1000 C", game.Text("Shop.price.text"));
        Assert.Equal(Buyable, (Color)game.Get("Shop.buy.color"));
        game.Do("press Shop.Buy");
        Assert.Equal(200, game.Prefs("Coin"));
        Assert.Equal("0 2", PlayerPrefs.GetString("Character"));
        Assert.Equal(Owned, (Color)game.Get("Shop.buy.color"));
        Turn(game, 3);
        Assert.Equal(TooDear, (Color)game.Get("Shop.buy.color"));
        Assert.False((bool)game.Get("Shop.buy.raycastTarget"));
    }

    [Fact]
    public void OnANewInstallTheShopShowsTheFreeHeroAsOwnedAndTheUpgradeTabShowsTheCoins()
    {
        Game game = Shop(300);
        Assert.Equal("Hero 1", game.Text("Shop.nameC.text"));
        Assert.Equal(Owned, (Color)game.Get("Shop.buy.color"));
        game.Do("press Home.Upgrade").Wait(0.5f);
        Assert.Equal("300", game.Text("Upgrade.coin.text"));
    }

    [Fact]
    public void ASkillNeedsItsCharacterFirst()
    {
        // With 5000 coins item 1's skill stays too dear until item 1 is bought for 500; the skill
        // then costs 1500, is saved as 16 and leaves 5000 − 500 − 1500 = 3000.
        Game game = Turn(Shop(5000), 1).Do("press Shop.DisplayPriceSkill");
        Assert.Equal(TooDear, (Color)game.Get("Shop.buy.color"));
        game.Do("press Shop.DisplayPrice", "press Shop.Buy", "press Shop.DisplayPriceSkill");
        Assert.Equal(Buyable, (Color)game.Get("Shop.buy.color"));
        game.Do("press Shop.Buy");
        Assert.Equal("0 1 16", PlayerPrefs.GetString("Character"));
        Assert.Equal(5000 - 500 - 1500, game.Prefs("Coin"));
    }

    [Fact]
    public void TheChosenCharacterIsTheOneTheNextRunShows()
    {
        Game game = Turn(Shop(1200), 2).Do("press Shop.Buy", "press Home.ExitShop").Wait(0.5f).Do("press Home.Shop").Wait(0.5f);
        // Page 1 of the selection scroll is the second owned character, so choosing it makes the
        // run show character2.
        game.Do("press SelectCharacter.scroll.LerpToPage 1", "press SelectCharacter.Chose", "press Home.ExitShop");
        game.Run(0);
        Assert.Equal("character2", ((Sprite)game.Get("Character.spr.sprite")).name);
    }

    [Fact]
    public void AnUpgradeRaisesItsLevelForItsPrice()
    {
        Game game = Shop(300).Do("press Home.Upgrade").Wait(0.5f);
        Assert.Equal("Bullet", game.Text("Upgrade.nameItem.text"));
        // The first Bullet level costs 100 (300 becomes 200) and the next is priced 250, which 200
        // can't pay, so the second press leaves the level at 1.
        game.Do("press Upgrade.Up");
        Assert.Equal(1, game.Prefs("Bullet"));
        Assert.Equal(200, game.Prefs("Coin"));
        Assert.Equal("250", game.Text("Upgrade.price.text"));
        game.Do("press Upgrade.Up");
        Assert.Equal(1, game.Prefs("Bullet"));
    }

    [Fact]
    public void TheProfileShowsTheRankForTheSavedXp()
    {
        var game = new Game();
        game.Do("press Home.Profile");
        Assert.Equal("No rank yet", game.Text("Home.rankProfile.text"));
        // With 250 Xp and StepRank 1 the profile reads Bronze II, 50 of 100 into the step.
        PlayerPrefs.SetInt("Xp", 250);
        PlayerPrefs.SetInt("StepRank", 1);
        game.Do("press Home.Profile");
        Assert.Equal("Bronze II", game.Text("Home.rankProfile.text"));
        Assert.Equal("50/100", game.Text("Home.ipProfile.text"));
    }

    [Fact]
    public void VolumesAndTheBackgroundSurviveARestart()
    {
        var game = new Game();
        // Volumes go through their change handlers and the dropdown through ChangeColor; after
        // Restart both volumes, the background and index 2 must come back.
        game.Do("press Home.Setting", "set Home.sound.value 0.4", "press Home.ChangeVolumeSound", "set Home.music.value 0.6", "press Home.ChangeVolumeMusic");
        game.Do("set Home.dropdown.value 2", "press ChangeSortinglayerDropDown.ChangeColor");
        Assert.Equal("background1", ((Sprite)game.Get("Home.bgImage.0.sprite")).name);
        game.Restart();
        Assert.Equal(0.4f, (float)game.Get("MngHome.mng.sound.sound.volume"));
        Assert.Equal(0.6f, (float)game.Get("MngHome.mng.sound.music.volume"));
        Assert.Equal("background1", ((Sprite)game.Get("Home.bgImage.1.sprite")).name);
        Assert.Equal(2, (int)game.Get("Home.dropdown.value"));
        game.Do("set Home.dropdown.value 0", "press ChangeSortinglayerDropDown.ChangeColor").Run(0);
        Assert.StartsWith("background", ((Sprite)game.Get("MngUI.bgImage.0.sprite")).name);
    }

    [Fact]
    public void RankAndClanSwapThroughTheOpenPanelsExit()
    {
        // Opening Clan while Rank is open swaps through the open panel's exit, and Rank again
        // swaps back; 0.6 s lets each animation finish.
        Game game = new Game().Do("press Home.Rank").Wait(0.6f).Do("press Home.Clan").Wait(0.6f);
        Assert.Equal("Clan", game.Text("Home.anim.currentState"));
        game.Do("press Home.Rank").Wait(0.6f);
        Assert.Equal("Rank", game.Text("Home.anim.currentState"));
    }

    /// <summary>
    /// Three digits stand as they are; four to six take k, seven to nine m and ten M, with one
    /// decimal: 1234 gives 1.2k and 1500000000 gives 1.5M.
    /// </summary>
    [Theory]
    [InlineData(999, "999")]
    [InlineData(1234, "1.2k")]
    [InlineData(2500000, "2.5m")]
    [InlineData(1500000000, "1.5M")]
    public void NumberToStringPicksItsSuffixByDigits(int number, string text)
    {
        Assert.Equal(text, NumberToString.ToString(number));
    }

    /// <summary>
    /// Up to 500 Xp the step is 100 and 500 itself counts as full; 501 starts a step of 200 with
    /// fill (501 − 500) / 200 = 0.005, full at 1500, and 99999 tops out at 800.
    /// </summary>
    [Theory]
    [InlineData(0, 0f, 100)]
    [InlineData(500, 1f, 100)]
    [InlineData(501, 0.005f, 200)]
    [InlineData(1500, 1f, 200)]
    [InlineData(99999, 1f, 800)]
    public void HomeMathRankFillsTheStepOfItsTier(int xp, float fill, float step)
    {
        var game = new Game();
        // MathRank is private, so it is called by reflection on the live Home; x is the fill and y
        // the step size.
        var rank = (Vector2)typeof(Home).GetMethod("MathRank", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game.Get("Home"), new object[] { xp });
        Assert.Equal(fill, rank.x, 3);
        Assert.Equal(step, rank.y);
    }
}
