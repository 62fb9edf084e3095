/*
 * Signs in with Facebook or Twitter and checks the stored profile, the coins kept with it and a
 * cancelled sign-in. Users reads the App42 storage file as raw text, and JsonUsers asks
 * StorageService for the user documents. Game takes the test user as an id and a name, which the
 * checks expect to become the idType with suffix _f or _t.
 */
using System;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;
using Xunit;

public class SignInTests
{
    static string Users() =>
        File.Exists(Path.Combine(Application.persistentDataPath, "app42-storage.json")) ? File.ReadAllText(Path.Combine(Application.persistentDataPath, "app42-storage.json")) : string.Empty;

    [Fact]
    public void SigningInWithFacebookStoresANewProfileAndShowsIt()
    {
        var game = new Game("1001 Ann");
        game.Do("press Home.Login", "press Home.LoginFb").Wait(1);
        Assert.Equal(TypeLogin.facebook, MngHome.mng.login.type);
        Assert.Equal("1001_f", MngHome.mng.login.idType);
        Assert.Equal("Ann", game.Text("Home.nickName.text"));
        Assert.Equal("http://graph.facebook.com/1001/picture", ((Sprite)game.Get("Home.avata.sprite")).name);
        Assert.Contains("1001_f", Users());
        game.Do("press Home.Login");
        // Pressing Login again while signed in leaves the Facebook button unable to take clicks.
        Assert.False((bool)game.Get("Home.fbButton.raycastTarget"));
        Assert.Contains("facebook share", game.Said("press Home.Share"));
    }

    [Fact]
    public void CoinsEarnedWhileSignedInAreStoredAndComeBackAtTheNextSignIn()
    {
        var game = new Game("1001 Ann");
        game.Do("press Home.LoginFb").Wait(1).Run(0).Wait(14).Do("press MngUI.Home").Wait(0.2f);
        Assert.Equal("11", game.Text("Home.coinProfile.text"));
        // Signed-in earnings go to the profile, so PlayerPrefs Coin stays 0.
        Assert.Equal(0, game.Prefs("Coin"));
        game.Do("press Home.Logout");
        Assert.Equal("0", game.Text("Home.coinProfile.text"));
        game.Restart();
        game.Do("press Home.LoginFb").Wait(1);
        Assert.Equal(11, MngHome.mng.clan.infoUser.coin);
        Assert.Equal(2, MngHome.mng.clan.infoUser.levelUnlock);
        Assert.Equal("11", game.Text("Home.coinProfile.text"));
        // Signing in again after a restart updates the same profile rather than adding a second
        // document.
        Assert.Single(JsonUsers());
    }

    static string[] JsonUsers()
    {
        var found = new string[0];
        // Asks for at most 100 documents from offset 0. found is read right after the call, so it
        // only holds what a callback has already set.
        new StorageService().FindAllDocuments(Constants.databaseKey, Constants.collectionUserKey, 100, 0, new Answer(s => found = s.GetJsonDocList().Select(d => d.GetJsonDoc()).ToArray()));
        return found;
    }

    class Answer : com.shephertz.app42.paas.sdk.csharp.App42CallBack
    {
        readonly Action<Storage> done;
        public Answer(Action<Storage> done) { this.done = done; }
        public void OnSuccess(object response) => done((Storage)response);
        /// <summary>
        /// Errors are dropped, so a failed lookup looks the same as an empty collection.
        /// </summary>
        public void OnException(Exception e) { }
    }

    [Fact]
    public void ACancelledSignInLeavesThePlayerSignedOutAndStoresNothing()
    {
        // No user is given, so the sign-in is cancelled.
        var game = new Game();
        game.Do("press Home.LoginFb").Wait(1);
        Assert.Equal(TypeLogin.none, MngHome.mng.login.type);
        Assert.Equal("Your Name", game.Text("Home.nickName.text"));
        Assert.Empty(JsonUsers());
    }

    [Fact]
    public void ATwitterSignInWorksTheSameWay()
    {
        var game = new Game(twitterUser: "2002 Cat");
        game.Do("press Home.LoginTwitter").Wait(1);
        Assert.Equal("2002_t", MngHome.mng.login.idType);
        Assert.Equal("https://twitter.com/Cat/profile_image?size=original", MngHome.mng.clan.infoUser.avata);
        Assert.Contains("2002_t", Users());
        Assert.Contains("twitter post", game.Said("press Home.Share"));
    }
}
