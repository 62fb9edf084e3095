/*
 * Covers clans and the ranking with several players taking turns on one game: creating, searching,
 * asking to join and accepting, clan chat, refusals, the ranking and the list sizes. As switches
 * the user, restarts and signs in again, so what one player did must come back from App42 storage
 * for the next. Some tests act as another device by writing through App42API or sending through a
 * bare WarpClient. One test sets SERVER_DATA to a new temporary folder so that two separate Game
 * objects share only server data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

public class ClanTests
{
    /// <summary>
    /// Keeps only private chat, which is how clan chat reaches a member.
    /// </summary>
    class Listener : NotifyListener
    {
        public readonly List<string> heard = new List<string>();
        public void onChatReceived(ChatEvent e) { }
        public void onPrivateChatReceived(string sender, string message) => heard.Add(sender + ": " + message);
    }

    /// <summary>
    /// One Game serves several players in turn; the second of waiting lets the login finish before
    /// the next command.
    /// </summary>
    static Game As(Game game, string fbUser)
    {
        game.User(fbUser);
        game.Restart();
        return game.Do("press Home.LoginFb").Wait(1);
    }

    static Game AnnCreatesClimbers()
    {
        var game = new Game("1001 Ann");
        // Ann signs in, opens the clan panel and picks symbol 2; the half-second wait comes before
        // the name is typed and the create press.
        game.Do("press Home.LoginFb").Wait(1).Do("press Home.Clan", "press Home.CreateGroup", "press Home.SelectSymbol 2").Wait(0.5f);
        return game.Do("set Home.nameCreateClan.text Climbers", "press Home.CreateClan");
    }

    [Fact]
    public void BobFindsAnnsClanAsksToJoinAnnAcceptsAndClanChatReachesHim()
    {
        Game game = AnnCreatesClimbers();
        Assert.Equal("Success!", game.Text("Home.messageText.text"));
        // A lower-case part of the name is enough for Bob's search to find Climbers.
        As(game, "1002 Bob_Lee").Do("press Home.Clan", "set Home.keySearchClan.text climb", "press Home.SearchClan");
        Assert.Equal("Climbers", game.Text("ElementClan#1.nameClan.text"));
        game.Do("press ElementClan#1.Join");
        As(game, "1001 Ann").Do("press Home.Warning");
        Assert.Equal("Bob_Lee", game.Text("NotificationJoin#2.nickName.text"));
        game.Do("press NotificationJoin#2.Accept");
        // Accepting adds Bob after the creator and empties Ann's pending requests.
        Assert.Equal(new[] { "1001_Ann_f", "1002_Bob_Lee_f" }, MngHome.mng.clan.infoClans.member);
        Assert.Empty(MngHome.mng.clan.infoUser.notification);

        // A bare client signed in as Bob must receive the clan message as a private chat from
        // 1001_Ann_f.
        var bob = new WarpClient();
        var listener = new Listener();
        bob.AddNotificationListener(listener);
        bob.Connect("1002_Bob_Lee_f");
        game.Do("set Home.textChatClan.text hello clan", "press Home.SendClan");
        bob.Update();
        Assert.Equal(new[] { "1001_Ann_f: hello clan" }, listener.heard);

        // Signing in again as Bob shows the membership was stored: his idClan is 1001_f, the id
        // Ann's user record is stored under.
        As(game, "1002 Bob_Lee");
        Assert.Equal("1001_f", MngHome.mng.clan.infoUser.idClan);
        Assert.Equal("Climbers", MngHome.mng.clan.infoClans.name);
    }

    [Fact]
    public void ACreatorIsToldOfAJoinRequestByPrivateChat()
    {
        Game game = AnnCreatesClimbers();
        // A JSON copy of Ann's record, given Bob's request, is written back under 1001_f; the
        // Clan~Join~Request private chat must then light the warning with that request.
        InfoUser stored = JsonUtility.FromJson<InfoUser>(JsonUtility.ToJson(MngHome.mng.clan.infoUser));
        stored.notification = new[] { "1002_Bob_f" };
        App42API.BuildStorageService().UpdateDocumentByKeyValue(Constants.databaseKey, Constants.collectionUserKey, "id", "1001_f", JsonUtility.ToJson(stored), new UnityApp42Cb());
        var bob = new WarpClient();
        bob.Connect("1002_Bob_f");
        bob.sendPrivateChat("1001_Ann_f", "Clan~Join~Request");
        game.Wait(0.1f);
        Assert.True((bool)game.Get("Home.warning.activeSelf"));
        Assert.Equal(new[] { "1002_Bob_f" }, MngHome.mng.clan.infoUser.notification);
        // The request doesn't count as unread chat.
        Assert.Equal("0", game.Text("Home.countMessageChat.text"));
    }

    [Fact]
    public void AGuestsJoinAsksForASignInAndSendsNothing()
    {
        Game game = AnnCreatesClimbers();
        game.User(null);
        game.Restart();
        // A guest pressing Join gets the sign-in message, and Ann's requests stay empty
        // afterwards.
        game.Do("press Home.Clan", "press ElementClan#1.Join");
        Assert.Equal("You need to login!", game.Text("Home.messageText.text"));
        As(game, "1001 Ann");
        Assert.Empty(MngHome.mng.clan.infoUser.notification);
    }

    [Fact]
    public void TwoInstallsOnOneServerShareTheCloudButKeepTheirOwnPrefs()
    {
        // Both installs must find each other's clan through this folder, and the variable is set
        // back to null in finally whatever the outcome.
        Environment.SetEnvironmentVariable("SERVER_DATA", Path.Combine(Path.GetTempPath(), "server-test-" + Guid.NewGuid().ToString("N")));
        try
        {
            AnnCreatesClimbers();
            // Bob's separate Game, made with tutorial: true, sees Ann's clan but must have no
            // Tutorial pref, so prefs are not shared.
            var bob = new Game("1002 Bob", tutorial: true);
            bob.Do("press Home.LoginFb").Wait(1).Do("press Home.Clan", "set Home.keySearchClan.text climb", "press Home.SearchClan");
            Assert.Equal("Climbers", bob.Text("ElementClan#1.nameClan.text"));
            Assert.False(PlayerPrefs.HasKey("Tutorial"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("SERVER_DATA", null);
        }
    }

    [Fact]
    public void ATakenClanNameIsRefused()
    {
        // A second create with the name still Climbers is refused, and so is an empty name.
        Game game = AnnCreatesClimbers().Do("press Home.CreateGroup", "press Home.CreateClan");
        Assert.Equal("Climbers already exists!", game.Text("Home.messageText.text"));
        game.Do("set Home.nameCreateClan.text ", "press Home.CreateClan");
        Assert.Equal("Name clan is empty!", game.Text("Home.messageText.text"));
    }

    [Fact]
    public void TheRankingListsPlayersByXpBestFirst()
    {
        var game = new Game("1002 Bob");
        game.Do("press Home.LoginFb").Wait(1);
        // Ann's 14 s run earns her 58 Xp, which puts her above Bob, and a third row stays hidden.
        As(game, "1001 Ann").Run(0).Wait(14).Do("press MngUI.Home").Wait(0.2f).Do("press Home.Rank");
        Assert.Equal(new[] { "Ann", "Bob" }, new[] { game.Text("ElementRank#1.nickName.text"), game.Text("ElementRank#2.nickName.text") });
        Assert.Equal("58 Xp", game.Text("ElementRank#1.xp.text"));
        Assert.False((bool)game.Get("ElementRank#3.gameObject.activeSelf"));
        // The content is (rows + 1.5) × 110 high: two rows give 3.5 × 110 = 385.
        Assert.Equal(3.5f * 110, ((Vector2)game.Get("Home.contentRank.sizeDelta")).y);
    }

    [Fact]
    public void TheClanListShowsTenRowsAndASearchUpToAHundredAndSetsTheSearchFlag()
    {
        var game = new Game("1001 Ann");
        for (int i = 0; i < 12; i++)
            App42API.BuildStorageService().InsertJSONDocument(Constants.databaseKey, Constants.collectionClansKey, JsonUtility.ToJson(new InfoClans("c" + i) { name = "Clan " + i, member = new[] { "9_X_f" } }), new UnityApp42Cb());
        game.Do("press Home.LoginFb").Wait(1).Do("press Home.Clan");
        // The plain list stops at ten rows, while a search shows all twelve matches and sets
        // checkSearch until ExitClans clears it.
        Assert.True((bool)game.Get("ElementClan#10.gameObject.activeSelf"));
        Assert.False((bool)game.Get("ElementClan#11.gameObject.activeSelf"));
        Assert.False(MngHome.mng.clan.checkSearch);
        game.Do("set Home.keySearchClan.text clan", "press Home.SearchClan");
        Assert.True((bool)game.Get("ElementClan#12.gameObject.activeSelf"));
        Assert.True(MngHome.mng.clan.checkSearch);
        // Twelve rows give (12 + 1.5) × 110 = 1485.
        Assert.Equal(13.5f * 110, ((Vector2)game.Get("Home.contentClans.sizeDelta")).y);
        game.Do("press Home.ExitClans");
        Assert.False(MngHome.mng.clan.checkSearch);
        game.Do("set Home.keySearchClan.text ", "press Home.SearchClan");
        // An empty keyword gives a message with loading hidden, and a keyword that matches no clan
        // also ends with loading hidden.
        Assert.Equal("Keyword search is empty!", game.Text("Home.messageText.text"));
        Assert.False((bool)game.Get("Home.loadingClan.activeSelf"));
        game.Do("set Home.keySearchClan.text zoe", "press Home.SearchClan");
        Assert.False((bool)game.Get("Home.loadingClan.activeSelf"));
    }
}
