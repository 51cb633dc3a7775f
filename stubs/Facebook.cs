// Stands in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod, Facebook.FacebookDelegate): a plain stand-in with one local player, not the real service.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}

	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	static bool loggedIn;
	static string userId = string.Empty;
	static string userName = string.Empty;

	public static bool IsLoggedIn
	{
		get { return loggedIn; }
	}

	public static string UserId
	{
		get { return userId; }
	}

	/// <summary>
	/// onHideUnity and authResponse are ignored, and onInitComplete just runs on a scheduled
	/// callback.
	/// </summary>
	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		EngineHost.Schedule(0f, () => {
			if (onInitComplete != null)
				onInitComplete();
		});
	}

	/// <summary>
	/// Scope is ignored and login always succeeds as the FB_ID and FB_NAME settings, defaulting to
	/// "1" and "Player".
	/// </summary>
	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		EngineHost.Schedule(0f, () => {
			userId = EngineHost.Setting("FB_ID", "1");
			userName = EngineHost.Setting("FB_NAME", "Player");
			loggedIn = true;
			EngineHost.Print("facebook login: " + userName + " (" + userId + ")");
			if (callback != null)
				callback(new FBResult(Json("user_id", userId), null));
		});
	}

	public static void Logout()
	{
		Reset();
		EngineHost.Print("facebook logout");
	}

	/// <summary>A fresh engine is a new program: nobody signed in.</summary>
	internal static void Reset()
	{
		loggedIn = false;
		userId = string.Empty;
		userName = string.Empty;
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, WWWForm formData)
	{
		Answer(query, method, callback);
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Answer(query, method, callback);
	}

	/// <summary>
	/// Form data never reaches this method: a POST to any path answers success, and of GET paths
	/// only me and me/picture give an answer.
	/// </summary>
	static void Answer(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
	{
		FBResult result;
		string path = query.TrimStart('/');
		int mark = path.IndexOf('?');
		if (mark >= 0)
			path = path.Substring(0, mark);

		if (!loggedIn) {
			result = new FBResult(string.Empty, "not logged in");
		} else if (method == Facebook.HttpMethod.POST) {
			EngineHost.Print("facebook post: " + path);
			result = new FBResult(Json("success", true), null);
		} else if (path == "me") {
			result = new FBResult(JsonConvert.SerializeObject(new Dictionary<string, object> { { "id", userId }, { "name", userName } }), null);
		} else if (path == "me/picture") {
			Dictionary<string, object> data = new Dictionary<string, object> { { "url", "http://picture.example/" + userId + ".png" }, { "is_silhouette", false } };
			result = new FBResult(Json("data", data), null);
		} else {
			result = new FBResult(string.Empty, "unknown query: " + query);
		}

		EngineHost.Schedule(0f, () => {
			if (callback != null)
				callback(result);
		});
	}

	static string Json(string key, object value)
	{
		return JsonConvert.SerializeObject(new Dictionary<string, object> { { key, value } });
	}
}
