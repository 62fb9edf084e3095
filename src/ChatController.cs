using System;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using UnityEngine;

/// <summary>
/// World and clan chat on AppWarp. The histories and the avatars fetched are kept across scenes.
/// </summary>
public class ChatController : MonoBehaviour, NotifyListener
{
    public ContentChat[] chatWorld = new ContentChat[0];
    public ContentChat[] chatClan = new ContentChat[0];
    public AvataUser[] listAvata = new AvataUser[0];
    [HideInInspector]
    public string userName = string.Empty;
    private WarpClient client;

    public WarpClient GetClient()
    {
        return client;
    }

    /// <summary>
    /// Connects as the chat user name and joins the world room.
    /// </summary>
    public void Connect(string user)
    {
        userName = user;
        WarpClient.initialize(Constants.apiKeyOnline, Constants.secretKeyOnline);
        if (client == null)
        {
            client = WarpClient.GetInstance();
            client.AddNotificationListener(this);
        }
        client.Connect(user);
        client.JoinRoom(Constants.idRoomWorld);
        client.SubscribeRoom(Constants.idRoomWorld);
    }

    /// <summary>
    /// AppWarp hands its messages to the listeners only from the client's Update, called each frame.
    /// </summary>
    private void Update()
    {
        if (client != null)
        {
            client.Update();
        }
    }

    public void Disconnect()
    {
        if (client != null)
        {
            client.Disconnect();
        }
        userName = string.Empty;
    }

    public void onChatReceived(ChatEvent eventObj)
    {
        if (eventObj.getSender() == userName)
        {
            return;
        }
        if (MngHome.mng.home != null)
        {
            MngHome.mng.home.ReceiveWorld(eventObj.getSender(), eventObj.getMessage());
        }
        else
        {
            AddChatWorld(new ContentChat(eventObj.getMessage(), eventObj.getSender()));
        }
    }

    public void onPrivateChatReceived(string sender, string message)
    {
        if (sender == userName)
        {
            return;
        }
        if (message == "Clan~Join~Request")
        {
            MngHome.mng.clan.GetDataUser(MngHome.mng.login.idType);
            if (MngHome.mng.home != null)
            {
                MngHome.mng.home.warning.SetActive(true);
            }
        }
        else if (MngHome.mng.home != null)
        {
            MngHome.mng.home.ReceiveClan(sender, message);
        }
        else
        {
            AddChatClan(new ContentChat(message, sender));
        }
    }

    public int FindIndex(string id, bool isLoaded)
    {
        return Array.FindIndex(listAvata, a => a.id == id && a.isLoaded == isLoaded);
    }

    public void AddAvata(AvataUser a)
    {
        Array.Resize(ref listAvata, listAvata.Length + 1);
        listAvata[listAvata.Length - 1] = a;
    }

    public void AddChatWorld(ContentChat c)
    {
        Array.Resize(ref chatWorld, chatWorld.Length + 1);
        chatWorld[chatWorld.Length - 1] = c;
    }

    public void AddChatClan(ContentChat c)
    {
        Array.Resize(ref chatClan, chatClan.Length + 1);
        chatClan[chatClan.Length - 1] = c;
    }
}

/// <summary>
/// A chat message kept in a history, with its sender ("id_name_kind"), empty for the player's own.
/// </summary>
public class ContentChat
{
    public string content;
    public string idAvata;

    public ContentChat(string content, string idAvata)
    {
        this.content = content;
        this.idAvata = idAvata;
    }
}

/// <summary>
/// An avatar fetched for a chat sender, under the key "id_kind".
/// </summary>
public class AvataUser
{
    public string id;
    public bool isLoaded;
    public Sprite sprite;

    public AvataUser(string id, bool isLoaded, Sprite sprite)
    {
        this.id = id;
        this.isLoaded = isLoaded;
        this.sprite = sprite;
    }
}
