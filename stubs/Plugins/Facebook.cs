// Stand-in for the Facebook SDK: a plain sign-in service with one test account; it answers that
// account's profile and keeps what is posted. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook {
    public enum HttpMethod { GET, POST }
}

// SocialPlugin names the namespace; nothing in it is called.
namespace Facebook.MiniJSON {
    public static class Json { }
}

public class FBResult {
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error = null) {
        Text = text;
        Error = error;
    }
}

public static class FB {
    public class Post {
        public string query;
        public WWWForm form;
    }

    public static Dictionary<string, string> Profile = new Dictionary<string, string> {
        { "id", "100000000000001" },
        { "first_name", "Mario" },
        { "last_name", "Rossi" },
        { "email", "mario.rossi@example.com" },
        { "birthday", "05/14/1990" },
        { "gender", "male" }
    };
    public static List<Post> Posts = new List<Post>();

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    /// <summary>
    /// onHideUnity is never called here. The real SDK calls it when its overlay shows or hides the
    /// game.
    /// </summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity = null) {
        IsInitialized = true;
        onInitComplete();
    }

    /// <summary>
    /// scope is ignored and no dialog appears. The real SDK asks the user for those permissions.
    /// </summary>
    public static void Login(string scope, Action<FBResult> callback) {
        IsLoggedIn = true;
        callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "user_id", Profile["id"] } })));
    }

    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, WWWForm form = null) {
        if (!IsLoggedIn) {
            callback(new FBResult(null, "not logged in"));
        } else if (method == Facebook.HttpMethod.POST) {
            Posts.Add(new Post { query = query, form = form });
            callback(new FBResult("{\"id\":\"" + Profile["id"] + "_" + Posts.Count + "\"}"));
        } else if (query.Trim('/', '?') == "me") {
            callback(new FBResult(JsonSerializer.Serialize(Profile)));
        } else {
            callback(new FBResult(null, "unknown query " + query));
        }
    }
}
