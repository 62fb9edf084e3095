// Stand-in for the AppWarp chat server: clients live in this process. A room message reaches every connected
// client subscribed to the room, the sender included; a private message reaches the named user's client.
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

namespace com.shephertz.app42.gaming.multiplayer.client
{
    public class WarpClient
    {
        static WarpClient instance;
        static readonly List<WarpClient> connected = new List<WarpClient>();
        readonly List<NotifyListener> listeners = new List<NotifyListener>();
        readonly HashSet<string> rooms = new HashSet<string>();
        public string userName { get; private set; }

        public static void initialize(string apiKey, string secretKey) => instance ??= new WarpClient();
        public static WarpClient GetInstance() => instance;

        public void AddNotificationListener(NotifyListener listener) => listeners.Add(listener);

        public void Connect(string user)
        {
            userName = user;
            if (!connected.Contains(this)) connected.Add(this);
        }

        public void Disconnect()
        {
            connected.Remove(this);
            rooms.Clear();
        }

        public void JoinRoom(string roomId) => rooms.Add(roomId);
        public void SubscribeRoom(string roomId) => rooms.Add(roomId);

        public void SendChat(string message)
        {
            foreach (WarpClient c in connected.ToArray())
                foreach (string room in rooms)
                    if (c.rooms.Contains(room))
                        foreach (NotifyListener l in c.listeners.ToArray()) l.onChatReceived(new ChatEvent(userName, message, room));
        }

        public void sendPrivateChat(string toUser, string message)
        {
            foreach (WarpClient c in connected.ToArray())
                if (c.userName == toUser)
                    foreach (NotifyListener l in c.listeners.ToArray()) l.onPrivateChatReceived(userName, message);
        }

        /// <summary>Forgets every client, as a new start of the process.</summary>
        public static void Reset()
        {
            instance = null;
            connected.Clear();
        }
    }
}

namespace com.shephertz.app42.gaming.multiplayer.client.events
{
    public class ChatEvent
    {
        readonly string sender, message, roomId;
        public ChatEvent(string sender, string message, string roomId) { this.sender = sender; this.message = message; this.roomId = roomId; }
        public string getSender() => sender;
        public string getMessage() => message;
        public string getLocationId() => roomId;
    }
}

namespace com.shephertz.app42.gaming.multiplayer.client.listener
{
    public interface NotifyListener
    {
        void onChatReceived(ChatEvent eventObj);
        void onPrivateChatReceived(string sender, string message);
    }
}
