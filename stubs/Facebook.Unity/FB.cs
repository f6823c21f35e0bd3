// Stand-in for the Facebook SDK for Unity and the Graph API: every answer is computed from the graph that the host or a test sets, and from what the game posted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
        public Result(Dictionary<string, object> dict)
        {
            ResultDictionary = dict;
            RawResult = JsonSerializer.Serialize(dict);
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public List<string> Permissions = new List<string>();
    }

    public class Friend
    {
        public string id, name;
        public int score;
    }

    public static class FB
    {
        // The graph: the player, the friends with their scores, the pages the player likes.
        public static string userId = "100", userName = "Player";
        public static List<Friend> friends = new List<Friend>();
        public static List<string> likedPages = new List<string>();
        public static readonly Dictionary<string, int> postedScores = new Dictionary<string, int>();
        public static readonly List<string> shared = new List<string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Reset()
        {
            friends = new List<Friend>();
            likedPages = new List<string>();
            postedScores.Clear();
            shared.Clear();
            AccessToken.CurrentAccessToken = null;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            // Calls onInitComplete before returning and never calls onHideUnity, while the real
            // FB.Init completes asynchronously and calls onHideUnity when Facebook's UI covers the
            // game.
            onInitComplete();
        }

        // App activation is an analytics event; there is nothing to count here.
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog: every requested permission is granted and the callback runs before
            // the call returns. The real SDK shows Facebook's login, where the player may cancel
            // or decline.
            if (AccessToken.CurrentAccessToken == null) AccessToken.CurrentAccessToken = new AccessToken();
            AccessToken.CurrentAccessToken.Permissions.AddRange(permissions.Except(AccessToken.CurrentAccessToken.Permissions));
            callback(new Result(new Dictionary<string, object> { ["granted_permissions"] = AccessToken.CurrentAccessToken.Permissions }));
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Publish permissions are granted just like read ones.
            LogInWithReadPermissions(permissions, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // No network request: the path is answered from the lists above and the callback runs
            // at once. The real FB.API answers later from Facebook's servers.
            string path = query.Split('?')[0].Trim('/');
            Result result = new Result(new Dictionary<string, object>());
            if (path.EndsWith("/picture"))
            {
                result.Texture = new Texture2D();
            }
            else if (path == "me")
            {
                result = new Result(User(userId, userName));
            }
            else if (path == "me/scores" && method == HttpMethod.POST)
            {
                postedScores[userId] = int.Parse(formData["score"]);
                result = new Result(new Dictionary<string, object> { ["success"] = true });
            }
            else if (path == "app/scores")
            {
                List<object> scores = friends.Select(f => Score(f.id, f.name, f.score))
                    .Concat(postedScores.Select(s => Score(s.Key, userName, s.Value)))
                    .OrderByDescending(s => (int)s["score"]).Take(10).ToList<object>();
                result = new Result(new Dictionary<string, object> { ["data"] = scores });
            }
            else if (path == "me/invitable_friends")
            {
                result = new Result(new Dictionary<string, object> { ["data"] = friends.Select(f => User(f.id, f.name)).ToList<object>() });
            }
            else if (path.StartsWith("me/likes/"))
            {
                List<object> pages = likedPages.Where(p => "me/likes/" + p == path).Select(p => (object)User(p, p)).ToList();
                result = new Result(new Dictionary<string, object> { ["data"] = pages });
            }
            else
            {
                result.Error = "Unknown path " + query;
            }
            callback(result);
        }

        static Dictionary<string, object> User(string id, string name)
        {
            return new Dictionary<string, object> { ["id"] = id, ["name"] = name };
        }

        static Dictionary<string, object> Score(string id, string name, int score)
        {
            return new Dictionary<string, object> { ["score"] = score, ["user"] = User(id, name) };
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            // No share dialog: every share succeeds at once with a postId such as "100_1" and is
            // never cancelled.
            shared.Add(contentURL.ToString());
            callback(new Result(new Dictionary<string, object> { ["postId"] = userId + "_" + shared.Count }));
        }

        // A request to nobody comes back cancelled.
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            List<string> ids = to.ToList();
            Result result = new Result(new Dictionary<string, object> { ["request"] = message, ["to"] = ids });
            result.Cancelled = ids.Count == 0;
            callback(result);
        }
    }
}
