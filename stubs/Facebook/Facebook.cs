// Stand-in for the Facebook SDK for Unity (Facebook.Unity): login succeeds; the friends, their pictures and the app
// requests (sent, listed, deleted) are kept in memory, where the host (example, tests) puts friends and requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity {
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult {
        IEnumerable<string> To { get; }
    }

    class Result : ILoginResult, IGraphResult, IAppRequestResult {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public static class FB {
        internal const string Me = "me";
        internal static readonly Dictionary<string, object> _friends = new Dictionary<string, object>();   // id to {id, name}
        internal static readonly Dictionary<string, Texture2D> _pictures = new Dictionary<string, Texture2D>();
        internal static readonly List<Dictionary<string, object>> _requests = new List<Dictionary<string, object>>();
        internal static int _lastRequest;

        public static bool IsLoggedIn { get; internal set; }

        /// <summary>
        /// Permissions are ignored and no dialog appears. The SDK shows a login dialog that the
        /// player can cancel or decline.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            IsLoggedIn = true;
            Console.WriteLine("[facebook] logged in");
            callback(new Result());
        }

        // me/friends, ID/picture and me/apprequests by GET; a request's id by DELETE
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) {
            Result result = new Result();
            string path = query.Trim('/').Split('?')[0];
            string[] parts = path.Split('/');
            // Answers synchronously from memory, whereas the SDK sends the query to the Graph API
            // and calls back later.
            if (!IsLoggedIn) result.Error = "not logged in";
            else if (method == HttpMethod.DELETE) {
                if (_requests.RemoveAll(r => r["id"].Equals(path)) > 0) result.ResultDictionary["success"] = true;
                else result.Error = "no request " + path;
            } else if (path == "me/friends") result.ResultDictionary["data"] = new List<object>(_friends.Values);
            else if (path == "me/apprequests") result.ResultDictionary["data"] = _requests.FindAll(r => r["to"].Equals(Me)).ConvertAll(r => (object)r);
            else if (parts.Length == 2 && parts[1] == "picture" && _pictures.ContainsKey(parts[0])) result.Texture = _pictures[parts[0]];
            else result.Error = "unknown " + query;
            callback?.Invoke(result);
        }

        /// <summary>
        /// filters, excludeIds, maxRecipients and title are ignored, and no dialog appears. A null
        /// to throws in the foreach here, while the SDK instead lets the player pick friends.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) {
            Result result = new Result();
            List<string> sent = new List<string>();
            if (!IsLoggedIn) result.Error = "not logged in";
            else foreach (string id in to) {
                Request(Me, id, data, DateTime.UtcNow);
                Console.WriteLine("[facebook] app request to " + id + " (" + data + "): " + message);
                sent.Add(id);
            }
            result.To = sent;
            callback?.Invoke(result);
        }

        internal static void Request(string fromId, string toId, string data, DateTime createdUtc) {
            object from = fromId == Me ? new Dictionary<string, object> { { "id", Me }, { "name", Me } } : _friends[fromId];
            _requests.Add(new Dictionary<string, object> {
                { "id", ++_lastRequest + "_" + toId }, { "from", from }, { "to", toId }, { "data", data },
                { "created_time", createdUtc.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture) } });
        }
    }

    // the host's part: a new session, friends with their pictures, app requests to the player
    public static class FacebookHost {
        public static void Clear() {
            FB.IsLoggedIn = false;
            FB._friends.Clear();
            FB._pictures.Clear();
            FB._requests.Clear();
        }

        public static void AddFriend(string id, string name, Texture2D picture) {
            FB._friends[id] = new Dictionary<string, object> { { "id", id }, { "name", name } };
            FB._pictures[id] = picture;
        }

        // a request from a friend to the player
        public static void AddAppRequest(string fromId, string data, DateTime createdUtc) {
            FB.Request(fromId, FB.Me, data, createdUtc);
        }
    }
}
