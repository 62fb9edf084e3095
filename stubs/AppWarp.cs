// Stand-in for the AppWarp chat server: messages pass between running games through a file in SERVER_DATA
// (GAME_DATA when unset), one JSON line a message. A connected client gets the messages sent after it connected, to
// its rooms (the sender's own included) or to its user name, when its Update is called.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

namespace com.shephertz.app42.gaming.multiplayer.client
{
    public class WarpClient
    {
        class Message { public string from { get; set; } public string room { get; set; } public string to { get; set; } public string text { get; set; } }

        static WarpClient instance;
        readonly List<NotifyListener> listeners = new List<NotifyListener>();
        readonly HashSet<string> rooms = new HashSet<string>();
        long read = -1;
        public string userName { get; private set; }

        static string FilePath => Path.Combine(ServerData.Folder, "appwarp-messages.jsonl");

        public static void initialize(string apiKey, string secretKey) => instance ??= new WarpClient();
        public static WarpClient GetInstance() => instance;

        public void AddNotificationListener(NotifyListener listener) => listeners.Add(listener);

        /// <summary>
        /// Connecting raises no event here; the AppWarp client reports the result to its connection
        /// listeners through onConnectDone.
        /// </summary>
        public void Connect(string user)
        {
            userName = user;
            if (read < 0) read = File.Exists(FilePath) ? new FileInfo(FilePath).Length : 0;
        }

        public void Disconnect()
        {
            read = -1;
            rooms.Clear();
        }

        /// <summary>
        /// Joining and subscribing succeed at once and raise no done event, unlike AppWarp's room
        /// request listeners.
        /// </summary>
        public void JoinRoom(string roomId) => rooms.Add(roomId);
        public void SubscribeRoom(string roomId) => rooms.Add(roomId);

        public void SendChat(string message)
        {
            foreach (string room in rooms) Send(new Message { from = userName, room = room, text = message });
        }

        public void sendPrivateChat(string toUser, string message) => Send(new Message { from = userName, to = toUser, text = message });

        static void Send(Message message)
        {
            using var file = new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            byte[] line = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message) + "\n");
            file.Write(line, 0, line.Length);
        }

        /// <summary>Hands the messages that arrived since the last call to the listeners.</summary>
        public void Update()
        {
            if (read < 0 || !File.Exists(FilePath)) return;
            using var file = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (file.Length <= read) return;
            file.Position = read;
            byte[] bytes = new byte[file.Length - read];
            int count = file.Read(bytes, 0, bytes.Length);
            int end = System.Array.LastIndexOf(bytes, (byte)'\n', count - 1);
            if (end < 0) return;
            read += end + 1;
            foreach (string line in Encoding.UTF8.GetString(bytes, 0, end).Split('\n'))
            {
                Message m = JsonSerializer.Deserialize<Message>(line);
                if (m.room != null && rooms.Contains(m.room))
                    foreach (NotifyListener l in listeners.ToArray()) l.onChatReceived(new ChatEvent(m.from, m.text, m.room));
                else if (m.to == userName)
                    foreach (NotifyListener l in listeners.ToArray()) l.onPrivateChatReceived(m.from, m.text);
            }
        }

        /// <summary>Forgets the client, as a new start of the process.</summary>
        public static void Reset() => instance = null;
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
