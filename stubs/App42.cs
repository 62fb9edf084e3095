// Stand-in for the App42 cloud backend: a small working document store. StorageService keeps JSON documents per
// database and collection in a file under SERVER_DATA (GAME_DATA when unset); AvatarService keeps uploaded images
// there too. Every call answers its App42CallBack at once: OnSuccess with the documents, or OnException with an
// App42NotFoundException when nothing matches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.shephertz.app42.paas.sdk.csharp.avatar;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;

/// <summary>The online services' folder: SERVER_DATA, or persistentDataPath where it is unset.</summary>
static class ServerData
{
    public static string Folder
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("SERVER_DATA");
            if (string.IsNullOrEmpty(path)) return Application.persistentDataPath;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    /// <summary>
    /// Carries only a message; the App42 SDK's exceptions also carry HTTP and application error
    /// codes.
    /// </summary>
    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message) { }
    }

    public class App42NotFoundException : App42Exception
    {
        public App42NotFoundException(string message) : base(message) { }
    }

    public static class App42API
    {
        internal static bool initialized;
        /// <summary>
        /// Both keys are ignored here; the App42 API keeps them to sign its requests.
        /// </summary>
        public static void Initialize(string apiKey, string secretKey) => initialized = true;
        public static StorageService BuildStorageService() => new StorageService();
        public static AvatarService BuildAvatarService() => new AvatarService();
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        public class JSONDocument
        {
            readonly string json;
            public JSONDocument(string json) { this.json = json; }
            public string GetJsonDoc() => json;
        }

        readonly List<JSONDocument> docs;
        public Storage(IEnumerable<string> jsons) { docs = jsons.Select(j => new JSONDocument(j)).ToList(); }
        public IList<JSONDocument> GetJsonDocList() => docs;
    }

    /// <summary>
    /// Only two operators exist here; the SDK's Operator also has comparisons such as GREATER_THAN
    /// and LESS_THAN.
    /// </summary>
    public enum Operator { EQUALS, LIKE }

    public class Query
    {
        internal string key, value;
        internal Operator op;
        internal bool Match(JsonNode doc)
        {
            string v = doc?[key]?.ToString() ?? string.Empty;
            return op == Operator.EQUALS ? v == value : v.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    public static class QueryBuilder
    {
        public static Query Build(string key, string value, Operator op) => new Query { key = key, value = value, op = op };
    }

    public class StorageService
    {
        string orderByDescending;

        static string FilePath => Path.Combine(ServerData.Folder, "app42-storage.json");

        static Dictionary<string, List<string>> Load() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, List<string>>>(File.ReadAllText(FilePath)) : new Dictionary<string, List<string>>();

        static void Save(Dictionary<string, List<string>> all) => File.WriteAllText(FilePath, JsonSerializer.Serialize(all));

        /// <summary>Orders the next find by a numeric field, largest first.</summary>
        public void SetOrderByDescending(string key) => orderByDescending = key;

        static void Answer(IEnumerable<string> found, App42CallBack callBack)
        {
            List<string> list = found.ToList();
            if (list.Count == 0) callBack.OnException(new App42NotFoundException("No document found"));
            else callBack.OnSuccess(new Storage(list));
        }

        static List<string> Collection(Dictionary<string, List<string>> all, string dbName, string collectionName)
        {
            string key = dbName + "/" + collectionName;
            if (!all.TryGetValue(key, out List<string> list)) all[key] = list = new List<string>();
            return list;
        }

        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            Dictionary<string, List<string>> all = Load();
            Collection(all, dbName, collectionName).Add(json);
            Save(all);
            callBack.OnSuccess(new Storage(new[] { json }));
        }

        public void FindAllDocuments(string dbName, string collectionName, int max, int offset, App42CallBack callBack)
        {
            IEnumerable<string> docs = Collection(Load(), dbName, collectionName);
            if (orderByDescending != null)
                docs = docs.OrderByDescending(d => JsonNode.Parse(d)?[orderByDescending]?.GetValue<double>() ?? 0);
            Answer(docs.Skip(offset).Take(max), callBack);
        }

        public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack) =>
            FindDocumentsByQuery(dbName, collectionName, QueryBuilder.Build(key, value, Operator.EQUALS), callBack);

        public void FindDocumentsByQuery(string dbName, string collectionName, Query query, App42CallBack callBack) =>
            Answer(Collection(Load(), dbName, collectionName).Where(d => query.Match(JsonNode.Parse(d))), callBack);

        public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJsonDoc, App42CallBack requestCallback)
        {
            Dictionary<string, List<string>> all = Load();
            List<string> list = Collection(all, dbName, collectionName);
            Query q = QueryBuilder.Build(key, value, Operator.EQUALS);
            var updated = new List<string>();
            for (int i = 0; i < list.Count; i++)
                if (q.Match(JsonNode.Parse(list[i]))) { list[i] = newJsonDoc; updated.Add(newJsonDoc); }
            Save(all);
            Answer(updated, requestCallback);
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.avatar
{
    public class Avatar
    {
        readonly string url;
        public Avatar(string url) { this.url = url; }
        public string GetUrl() => url;
    }

    public class AvatarService
    {
        /// <summary>Keeps the image under its name and answers an Avatar whose address names the kept file.</summary>
        public void CreateAvatar(string avatarName, string userName, byte[] image, string description, App42CallBack callBack)
        {
            string folder = Path.Combine(ServerData.Folder, "avatars");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, avatarName + ".png");
            File.WriteAllBytes(file, image ?? new byte[0]);
            callBack.OnSuccess(new Avatar("file://" + file));
        }
    }
}
