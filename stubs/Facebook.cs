// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod, Facebook.MiniJSON), a sign-in
// service: no network. Login hides the game and shows it again on the next frame, logged in, as the
// real dialog does; Feed, AppRequest and API print what they would send.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

namespace Facebook.MiniJSON
{
	// Only the namespace is used.
	public static class Json { }
}

public class FBResult
{
	readonly string text;

	public FBResult(string text) { this.text = text; }

	public override string ToString() { return text; }
}

public static class FB
{
	static Action<bool> hideUnity;

	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		hideUnity = onHideUnity;
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		Debug.Log("FB: login asks for " + scope);
		hideUnity(false);
		Engine.nextFrame += () => {
			IsLoggedIn = true;
			hideUnity(true);
			callback(new FBResult("logged in"));
		};
	}

	public static void Feed(string link = "", string linkName = "", string linkCaption = "", string picture = "")
	{
		Debug.Log("FB: feed " + link + " \"" + linkName + "\" \"" + linkCaption + "\" " + picture);
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback)
	{
		Debug.Log("FB: app request \"" + title + "\": " + message);
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
	{
		string form = string.Join("&", formData.Select(f => f.Key + "=" + f.Value));
		Debug.Log("FB: " + method + " " + query + " " + form);
		callback(new FBResult(method + " " + query + " sent " + form));
	}
}
