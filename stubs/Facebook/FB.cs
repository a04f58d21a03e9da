// Stand-in for the Facebook SDK (written here from the game's calls, not the SDK's code): it signs in one local
// user, keeps the scores posted to it in memory and answers them in the Graph API's JSON shape, answers a picture
// as a blank texture, and prints a feed post.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text;
	public string Error;
	public Texture2D Texture;
}

public static class FB
{
	private const string LocalUserId = "1";
	private const string LocalUserName = "Local Player";
	private static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = LocalUserId;
		Console.WriteLine("FB.Login: " + LocalUserName + " (" + scope + ")");
		FBResult result = new FBResult();
		result.Text = "{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}";
		callback(result);
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = null;
		Console.WriteLine("FB.Logout");
	}

	/// <summary>Answers "/ID/picture", "/app/scores", and a POST to "/me/scores" with the form value "score".</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		FBResult result = new FBResult();
		if (!IsLoggedIn)
		{
			result.Error = "not logged in";
		}
		else if (query.EndsWith("/picture"))
		{
			result.Texture = (Texture2D)Resources.Load(query);
		}
		else if (query == "/me/scores" && method == HttpMethod.POST)
		{
			scores[UserId] = int.Parse(formData["score"]);
			result.Text = "true";
		}
		else if (query == "/app/scores" && method == HttpMethod.GET)
		{
			List<object> data = new List<object>();
			foreach (KeyValuePair<string, int> score in scores)
			{
				Dictionary<string, object> user = new Dictionary<string, object>();
				user["id"] = score.Key;
				user["name"] = LocalUserName;
				Dictionary<string, object> entry = new Dictionary<string, object>();
				entry["user"] = user;
				entry["score"] = score.Value;
				data.Add(entry);
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["data"] = data;
			result.Text = JsonSerializer.Serialize(answer);
		}
		else
		{
			result.Error = "unknown query " + query;
		}
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Console.WriteLine("FB.Feed: " + linkName + " | " + linkCaption + " | " + link);
	}
}
