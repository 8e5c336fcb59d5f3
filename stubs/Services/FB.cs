// Stand-in for the social network SDK (FB, FBResult, Facebook.HttpMethod): a local user from the settings, no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
    internal FBResult(string text, string error = null) { Text = text; Error = error; }

    public string Text { get; }
    public string Error { get; }
}

/// <summary>Answers come on the next frame, as the SDK's do.</summary>
public static class FB
{
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }

    static string Setting(string name, string fallback) =>
        Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : fallback;

    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        Debug.Log("[FB] Init");
        onInitComplete?.Invoke();
    }

    /// <summary>Signs in the user SLOTS_FB_USER at the next frame, then answers.</summary>
    public static void Login(string scope, Action<FBResult> callback)
    {
        // This stub only logs the scope and signs the user in without any dialog or permission
        // request, while the SDK prompts for the listed permissions.
        Debug.Log("[FB] Login(" + scope + ")");
        EngineHost.Post(() =>
        {
            IsLoggedIn = true;
            UserId = Setting("SLOTS_FB_USER", "100001");
            callback?.Invoke(new FBResult("{\"user_id\":\"" + UserId + "\"}"));
        });
    }

    /// <summary>"/me..." is answered with the SLOTS_FB_GRAPH file, or else the signed-in user with no friends.</summary>
    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
    {
        // This stub only logs the method and never reads formData, while the SDK sends both with
        // the Graph request.
        Debug.Log("[FB] API(" + method + " " + query + ")");
        var graph = Setting("SLOTS_FB_GRAPH", null);
        FBResult result;
        if (!IsLoggedIn) result = new FBResult(null, "not logged in");
        else if (query == null || !query.StartsWith("/me")) result = new FBResult(null, "unsupported query: " + query);
        else if (graph == null) result = new FBResult("{\"id\":\"" + UserId + "\",\"first_name\":\"Player\",\"friends\":{\"data\":[]},\"invitable_friends\":{\"data\":[]}}");
        else result = File.Exists(graph) ? new FBResult(File.ReadAllText(graph)) : new FBResult(null, "graph file not found: " + graph);
        Answer(callback, result);
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
        Action<FBResult> callback)
    {
        // This stub shows no share dialog and answers with a made-up post id built from UserId,
        // while the SDK opens a feed dialog.
        Debug.Log("[FB] Feed(" + string.Join(", ", toId, link, linkName, linkCaption, linkDescription, picture, mediaSource,
            actionName, actionLink, reference) + ")");
        Answer(callback, new FBResult("{\"id\":\"" + UserId + "_1\"}"));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, Action<FBResult> callback)
    {
        Debug.Log("[FB] AppRequest(" + string.Join(", ", message, Join(to), Join(filters), Join(excludeIds), maxRecipients, data, title) + ")");
        Answer(callback, new FBResult("{\"request\":\"1\",\"to\":[]}"));
    }

    static string Join<T>(IEnumerable<T> items) => items == null ? "null" : "[" + string.Join(", ", items.Select(i => i?.ToString())) + "]";

    static void Answer(Action<FBResult> callback, FBResult result) => EngineHost.Post(() => callback?.Invoke(result));

    internal static void Reset()
    {
        IsLoggedIn = false;
        UserId = null;
    }
}
