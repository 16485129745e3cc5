// Stand-in for the App42 cloud SDK (com.shephertz.app42…), the game's server: an in-memory store kept in
// app42.json under Application.persistentDataPath, with the score board and JSON document calls that the
// ranking code makes. Callbacks answer at once, with a not-found exception where nothing matches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);

        void OnException(Exception exception);
    }

    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message)
        {
        }
    }

    public class App42NotFoundException : App42Exception
    {
        public App42NotFoundException(string message) : base(message)
        {
        }
    }

    public static class App42API
    {
        public static ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();

        public static StorageService BuildStorageService() => new StorageService();
    }

    /// <summary>The server's data: best score per user on each board, and JSON documents per collection.</summary>
    internal sealed class App42Store
    {
        public Dictionary<string, Dictionary<string, double>> Boards { get; set; } =
            new Dictionary<string, Dictionary<string, double>>();

        public Dictionary<string, List<string>> Collections { get; set; } = new Dictionary<string, List<string>>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "app42.json");

        public static App42Store Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<App42Store>(File.ReadAllText(FilePath))
            : new App42Store();

        public void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        private readonly IList<Score> _scores;

        internal Game(IList<Score> scores)
        {
            _scores = scores;
        }

        public IList<Score> GetScoreList() => _scores;

        public class Score
        {
            private readonly string _userName;
            private readonly double _value;
            private readonly string _rank;

            internal Score(string userName, double value, string rank = null)
            {
                _userName = userName;
                _value = value;
                _rank = rank;
            }

            public string GetUserName() => _userName;

            public double GetValue() => _value;

            public string GetRank() => _rank;
        }
    }

    public class ScoreBoardService
    {
        /// <summary>Keeps the user's best score on the board.</summary>
        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
        {
            var store = App42Store.Load();
            if (!store.Boards.TryGetValue(gameName, out var board)) store.Boards[gameName] = board = new Dictionary<string, double>();
            board[userName] = board.TryGetValue(userName, out var best) ? Math.Max(best, gameScore) : gameScore;
            store.Save();
            callBack.OnSuccess(new Game(new List<Game.Score> {new Game.Score(userName, gameScore)}));
        }

        /// <summary>The best scores first, one a user, at most max of them.</summary>
        public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
        {
            if (!App42Store.Load().Boards.TryGetValue(gameName, out var board) || board.Count == 0)
            {
                callBack.OnException(new App42NotFoundException("Scores for the game " + gameName + " do not exist."));
                return;
            }

            callBack.OnSuccess(new Game(board.OrderByDescending(s => s.Value).Take(max)
                .Select(s => new Game.Score(s.Key, s.Value)).ToList()));
        }

        /// <summary>The user's best score, placed one below everyone who scores higher.</summary>
        public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
        {
            if (!App42Store.Load().Boards.TryGetValue(gameName, out var board) || !board.TryGetValue(userName, out var best))
            {
                callBack.OnException(new App42NotFoundException("No score of " + userName + " in the game " + gameName + "."));
                return;
            }

            var rank = (board.Values.Count(value => value > best) + 1).ToString();
            callBack.OnSuccess(new Game(new List<Game.Score> {new Game.Score(userName, best, rank)}));
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        private readonly IList<JSONDocument> _documents;

        internal Storage(IEnumerable<string> documents)
        {
            _documents = documents.Select(d => new JSONDocument(d)).ToList();
        }

        public IList<JSONDocument> GetJsonDocList() => _documents;

        public class JSONDocument
        {
            private readonly string _json;

            internal JSONDocument(string json)
            {
                _json = json;
            }

            public string GetJsonDoc() => _json;
        }
    }

    public class StorageService
    {
        private static List<string> Collection(App42Store store, string dbName, string collectionName)
        {
            var key = dbName + "/" + collectionName;
            if (!store.Collections.TryGetValue(key, out var documents)) store.Collections[key] = documents = new List<string>();
            return documents;
        }

        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            var store = App42Store.Load();
            Collection(store, dbName, collectionName).Add(json);
            store.Save();
            callBack.OnSuccess(new Storage(new[] {json}));
        }

        public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value,
            App42CallBack callBack)
        {
            Answer(Collection(App42Store.Load(), dbName, collectionName).Where(json =>
                JsonDocument.Parse(json).RootElement.TryGetProperty(key, out var property) &&
                property.ToString() == value).ToList(), callBack);
        }

        public void FindAllDocuments(string dbName, string collectionName, App42CallBack callBack) =>
            Answer(Collection(App42Store.Load(), dbName, collectionName), callBack);

        private static void Answer(List<string> documents, App42CallBack callBack)
        {
            if (documents.Count == 0) callBack.OnException(new App42NotFoundException("No document found."));
            else callBack.OnSuccess(new Storage(documents));
        }
    }
}
