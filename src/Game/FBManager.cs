/*
 * Keeps Facebook scores and pictures in static state for the menus to read. FBRequestLogin asks
 * for publish permission, and on a logged-in answer LoginCallback requests the player's picture
 * and the app's scores. ScoresCallback turns the score JSON into a list of dictionaries keyed by
 * FBMKey names and fetches a picture for each user not yet stored in friendImages.
 * SendScoreToFacebook posts a score and, when that succeeds, requests the scores again. Only
 * photoOfMe lives on the instance that Awake records, so a picture that arrives before any
 * FBManager has woken is dropped.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Facebook login for the end menus: the game's scores as a friend list keyed by FBMKey, their
	/// pictures, and the player's own score sent on.
	/// </summary>
	public class FBManager : MonoBehaviour
	{
		public static FBManager instance;
		/// <summary>Null until the first scores arrive, and again after logout.</summary>
		public static List<object> friends;
		public Texture photoOfMe;
		private static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

		void Awake()
		{
			instance = this;
		}

		public static void FBRequestLogin()
		{
			FB.Login("publish_actions", LoginCallback);
		}

		private static void LoginCallback(FBResult result)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}
			FB.API("/me/picture", HttpMethod.GET, MyPictureCallback);
			FB.API("/app/scores", HttpMethod.GET, ScoresCallback);
		}

		private static void MyPictureCallback(FBResult result)
		{
			if (result.Error == null && instance != null)
			{
				instance.photoOfMe = result.Texture;
			}
		}

		private static void ScoresCallback(FBResult result)
		{
			if (result.Error != null)
			{
				return;
			}
			List<object> list = new List<object>();
			Dictionary<string, object> answer = (Dictionary<string, object>)Json.Deserialize(result.Text);
			foreach (object entry in (List<object>)answer["data"])
			{
				Dictionary<string, object> scoreData = (Dictionary<string, object>)entry;
				Dictionary<string, object> user = (Dictionary<string, object>)scoreData["user"];
				string id = (string)user["id"];
				Dictionary<string, object> friend = new Dictionary<string, object>();
				friend[FBMKey.userId.ToString()] = id;
				friend[FBMKey.name.ToString()] = (string)user["name"];
				// The JSON reader gives whole numbers as boxed long, so the value is unboxed as
				// long before narrowing; casting the object straight to int would throw.
				friend[FBMKey.score.ToString()] = (int)(long)scoreData["score"];
				list.Add(friend);
				// A picture is requested only for ids not yet stored; a failed request stores
				// nothing, so the next score list asks for it again.
				if (!friendImages.ContainsKey(id))
				{
					FB.API("/" + id + "/picture", HttpMethod.GET, delegate(FBResult picture) {
						if (picture.Error == null)
						{
							friendImages[id] = picture.Texture;
						}
					});
				}
			}
			// The list is swapped in whole after parsing, so readers see either the old list or
			// the new one, never a partly filled one.
			friends = list;
		}

		public static void FBLogout()
		{
			FB.Logout();
			friends = null;
		}

		public static void SendScoreToFacebook(int score)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			form["score"] = score.ToString();
			FB.API("/me/scores", HttpMethod.POST, ScoreSentCallback, form);
		}

		// The list is asked for again so that it shows the score just sent.
		private static void ScoreSentCallback(FBResult result)
		{
			if (result.Error == null)
			{
				FB.API("/app/scores", HttpMethod.GET, ScoresCallback);
			}
		}

		public static List<object> GetFriendList()
		{
			if (friends == null)
			{
				return new List<object>();
			}
			return friends;
		}

		public static Texture GetFriendImage(string userId)
		{
			Texture image;
			// An id with no stored picture gives null.
			friendImages.TryGetValue(userId, out image);
			return image;
		}
	}
}
