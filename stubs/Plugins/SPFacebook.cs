// Stand-in for the Android Native plugin's Facebook part (plain stand-in): a session file in the data folder, friends from a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public enum FacebookProfileImageSize
{
	square,
	small,
	normal,
	large
}

public class FacebookUserInfo
{
	public string id;
	public string name;
	public int rank;
	public int score;

	public string GetProfileUrl(FacebookProfileImageSize size)
	{
		return "https://graph.facebook.com/" + id + "/picture?type=" + size;
	}
}

public class SPFacebook : Singleton<SPFacebook>
{
	private GameObject eventReceiver;
	private readonly List<FacebookUserInfo> friends = new List<FacebookUserInfo>();

	public List<FacebookUserInfo> friendsRank
	{
		get { return friends; }
	}

	private static string SessionPath
	{
		get { return Path.Combine(Application.persistentDataPath, "facebook_session"); }
	}

	// Signed in while the session file exists, so a login survives a restart.
	public bool IsLoggedIn
	{
		get { return File.Exists(SessionPath); }
	}

	public void Init()
	{
		Console.WriteLine("[Facebook] init (" + (IsLoggedIn ? "logged in" : "not logged in") + ")");
		dispatch("facebook_init");
	}

	/// <summary>
	/// No Facebook dialog or network call is made. Writing the session file is the whole login, so
	/// it fails only when that file cannot be written.
	/// </summary>
	public void Login(string scopes)
	{
		Focus(false);
		try
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(SessionPath, scopes ?? "");
		}
		catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
		{
			Console.WriteLine("[Facebook] login failed: " + ex.Message);
			Focus(true);
			dispatch("facebook_auth_failed");
			return;
		}
		Console.WriteLine("[Facebook] logged in (" + scopes + ")");
		Focus(true);
		dispatch("facebook_auth");
	}

	// The login and app-request dialogs take the game's focus while they are up.
	private void Focus(bool focused)
	{
		Console.WriteLine("[Facebook] game_focus_changed " + (focused ? "true" : "false"));
		dispatch("game_focus_changed", focused);
	}

	public void Logout()
	{
		File.Delete(SessionPath);
		Console.WriteLine("[Facebook] logged out");
	}

	public void LoadUserData()
	{
		Console.WriteLine("[Facebook] user data " + (IsLoggedIn ? "loaded" : "failed: not logged in"));
		dispatch(IsLoggedIn ? "facebook_user_data_loaded" : "facebook_user_data_failed");
	}

	public void setEventReceiver(GameObject receiver)
	{
		eventReceiver = receiver;
	}

	public void LoadUserScore()
	{
		Console.WriteLine("[Facebook] user score " + (IsLoggedIn ? "loaded" : "failed: not logged in"));
		if (eventReceiver != null)
		{
			eventReceiver.SendMessage("OnUserScoreLoaded", IsLoggedIn);
		}
	}

	public void removeFriendsData()
	{
		friends.Clear();
	}

	// Friends come from the JSON file named by GAME_FACEBOOK_FRIENDS ([{"id","name","rank","score"}, ...]); unset: none.
	public void LoadFriendsInfo(int limit)
	{
		if (!IsLoggedIn)
		{
			Console.WriteLine("[Facebook] friends failed: not logged in");
			dispatch("facebook_friends_failed");
			return;
		}
		friends.Clear();
		string path = Environment.GetEnvironmentVariable("GAME_FACEBOOK_FRIENDS");
		if (!string.IsNullOrEmpty(path))
		{
			try
			{
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
				foreach (FacebookUserInfo friend in JsonSerializer.Deserialize<List<FacebookUserInfo>>(File.ReadAllText(path), options) ?? new List<FacebookUserInfo>())
				{
					if (friends.Count < limit)
					{
						friends.Add(friend);
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is JsonException)
			{
				Console.WriteLine("[Facebook] friends failed: " + path + ": " + ex.Message);
				dispatch("facebook_friends_failed");
				return;
			}
		}
		Console.WriteLine("[Facebook] " + friends.Count + " friends loaded");
		dispatch("facebook_friends_loaded");
	}

	/// <summary>
	/// Nothing is sent to anyone. The request is logged and reported as successful whenever the
	/// session file exists.
	/// </summary>
	public void AppRequest(string message = "", string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
	{
		string who = to == null ? "friends to choose" : string.Join(", ", to);
		Focus(false);
		Console.WriteLine("[Facebook] app request \"" + title + "\" \"" + message + "\" to " + who + (IsLoggedIn ? "" : ": failed, not logged in"));
		Focus(true);
		if (eventReceiver != null)
		{
			eventReceiver.SendMessage("appRequestResult", IsLoggedIn, SendMessageOptions.DontRequireReceiver);
		}
		dispatch(IsLoggedIn ? "facebook_post" : "facebook_post_failed");
	}
}
