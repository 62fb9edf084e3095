/*
 * Checks world and private chat on the home screen: a message Ann sends reaches another client,
 * incoming messages become ElementChat bubbles with avatars, links are underlined and open when
 * tapped, and both histories come back after a run. Each test signs Ann in through the Game object
 * and makes Bob a Player, a separate WarpClient registered as its own listener. Bob only takes in
 * messages when his client's Update is called, while the game's bubbles are read after a Wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using UnityEngine;
using Xunit;

public class ChatTests
{
    // Another player: a second client of the chat stand-in.
    class Player : NotifyListener
    {
        public readonly WarpClient client = new WarpClient();
        public readonly List<string> heard = new List<string>();

        /// <summary>
        /// The listener is registered before connecting, and joining Constants.idRoomWorld lets
        /// this client hear world chat.
        /// </summary>
        public Player(string user)
        {
            client.AddNotificationListener(this);
            client.Connect(user);
            client.JoinRoom(Constants.idRoomWorld);
        }

        /// <summary>
        /// Lines are kept as "sender: message" for world chat and "sender privately: message" for
        /// private chat, so tests compare whole strings.
        /// </summary>
        public void onChatReceived(ChatEvent e) => heard.Add(e.getSender() + ": " + e.getMessage());
        public void onPrivateChatReceived(string sender, string message) => heard.Add(sender + " privately: " + message);
    }

    /// <summary>
    /// Ann signs in through Facebook with a second to finish; ids take the form 1002_Bob_f, as 1001
    /// Ann appears as 1001_Ann_f.
    /// </summary>
    static Game SignedIn(out Player bob)
    {
        var game = new Game("1001 Ann");
        game.Do("press Home.LoginFb").Wait(1);
        bob = new Player("1002_Bob_f");
        return game;
    }

    /// <summary>
    /// Only active ElementChat objects count, so hidden bubbles are skipped; the order is that of
    /// Engine.All.
    /// </summary>
    static ElementChat[] Bubbles(Game game) =>
        Engine.All().Select(g => g.GetComponent<ElementChat>()).Where(e => e != null && e.gameObject.activeSelf).ToArray();

    [Fact]
    public void AWorldMessageSentShowsAsABubbleAndReachesTheOtherPlayer()
    {
        Game game = SignedIn(out Player bob).Do("press Home.ChatMode", "press Home.ChatWorld", "set Home.textChatWorld.text hi all", "press Home.SendWorld");
        // The send clears the input, so a second SendWorld with empty text sends nothing and Bob
        // still holds one line.
        bob.client.Update();
        Assert.Equal(new[] { "1001_Ann_f: hi all" }, bob.heard);
        Assert.Equal("hi all", Bubbles(game).Single().text.text);
        Assert.Equal(string.Empty, game.Text("Home.textChatWorld.text"));
        game.Do("press Home.SendWorld");
        bob.client.Update();
        Assert.Single(bob.heard);
    }

    [Fact]
    public void AMessageFromTheOtherPlayerShowsWithItsAvatarAndCountsAsUnreadWhileChatIsHidden()
    {
        Game game = SignedIn(out Player bob);
        // A message that arrives while the chat is closed gives one bubble, Bob's Facebook picture
        // as its avatar sprite and an unread count of 1.
        bob.client.SendChat("hello");
        game.Wait(0.1f);
        ElementChat bubble = Bubbles(game).Single();
        Assert.Equal("1002_Bob_f", bubble.sender);
        Assert.Equal("http://graph.facebook.com/1002/picture", bubble.avata.sprite.name);
        Assert.Equal("1", game.Text("Home.countMessageChat.text"));
    }

    [Fact]
    public void BubblesOfOneSenderShareOneAvatar()
    {
        Game game = SignedIn(out Player bob).Do("set Home.textChatWorld.text mine", "press Home.SendWorld");
        bob.client.SendChat("one");
        bob.client.SendChat("two");
        game.Wait(0.1f);
        ElementChat[] b = Bubbles(game);
        // Bubble 0 is Ann's own; of Bob's two, the first hides its avatar and the second shows it,
        // both with one sprite, and listAvata keeps a single entry.
        Assert.True(b[1].avata.gameObject.activeSelf == false && b[2].avata.gameObject.activeSelf);
        Assert.Same(b[1].avata.sprite, b[2].avata.sprite);
        Assert.NotSame(b[0].avata.sprite, b[2].avata.sprite);
        Assert.Single(MngHome.mng.chat.listAvata);
    }

    [Fact]
    public void AMessageWithALinkShowsItUnderlinedAndOpensItWhenTapped()
    {
        Game game = SignedIn(out Player bob);
        bob.client.SendChat("look https://example.org now");
        game.Wait(0.1f);
        ElementChat bubble = Bubbles(game).Single();
        // The link is put on its own line and wrapped in <u>, and the upper-case message below
        // shows that matching ignores case.
        Assert.Equal("look \n<u>https://example.org</u>\nnow", bubble.text.text);
        // ElementChat#n counts from 1 over every ElementChat, hidden ones included, so the index
        // comes from the full list, not from Bubbles.
        int n = Array.IndexOf(Engine.All().SelectMany(g => g.GetComponents<ElementChat>()).ToArray(), bubble) + 1;
        Assert.Contains("open URL: https://example.org", game.Said("press ElementChat#" + n + ".fream.Button.onClick.Invoke"));
        bob.client.SendChat("HTTP://EXAMPLE.ORG");
        game.Wait(0.1f);
        Assert.Equal("<u>HTTP://EXAMPLE.ORG</u>", Bubbles(game).Last().text.text);
    }

    [Fact]
    public void BothHistoriesAreBackAfterARun()
    {
        Game game = SignedIn(out Player bob);
        bob.client.SendChat("world news at HTTPS://example.org");
        bob.client.sendPrivateChat("1001_Ann_f", "clan news");
        // Two messages arrive before the run and one during it; back home the world bubbles come
        // first in order, then the private one, all from Bob.
        game.Run(0).Wait(1);
        bob.client.SendChat("during the run");
        game.Do("press MngUI.Home").Wait(0.2f);
        string[] texts = Bubbles(game).Select(b => b.text.text).ToArray();
        Assert.Equal(new[] { "world news at \n<u>HTTPS://example.org</u>", "during the run", "clan news" }, texts);
        Assert.All(Bubbles(game), b => Assert.Equal("1002_Bob_f", b.sender));
    }
}
