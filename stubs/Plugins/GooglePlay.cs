// Stand-in for the Android Native plugin's Google Play services (plain stand-in): connection, leaderboards, achievements, cloud save slots in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public enum GooglePlayConnectionResultCode
{
	SUCCESS,
	SERVICE_MISSING,
	SERVICE_VERSION_UPDATE_REQUIRED,
	SERVICE_DISABLED,
	SERVICE_INVALID,
	NETWORK_ERROR,
	SIGN_IN_REQUIRED
}

public class GooglePlayConnectionResult
{
	public GooglePlayConnectionResultCode code;
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	public static GPConnectionState state { get; private set; }

	// A new connection object (first use, or after the old one was destroyed) starts disconnected.
	void Awake()
	{
		state = GPConnectionState.STATE_DISCONNECTED;
	}

	// Answers with the result code chosen by GAME_GOOGLE_PLAY_RESULT (default SUCCESS).
	public void connect()
	{
		GooglePlayConnectionResultCode code = GooglePlayConnectionResultCode.SUCCESS;
		string setting = Environment.GetEnvironmentVariable("GAME_GOOGLE_PLAY_RESULT");
		if (!string.IsNullOrEmpty(setting) && !Enum.TryParse(setting, true, out code))
		{
			Console.WriteLine("[GooglePlay] unknown GAME_GOOGLE_PLAY_RESULT \"" + setting + "\", using SUCCESS");
			code = GooglePlayConnectionResultCode.SUCCESS;
		}
		Console.WriteLine("[GooglePlay] connect: " + code);
		state = code == GooglePlayConnectionResultCode.SUCCESS ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
		dispatch("connection_result_received", new GooglePlayConnectionResult { code = code });
		if (state == GPConnectionState.STATE_CONNECTED)
		{
			dispatch("player_connected");
		}
	}
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	public List<string> submittedScores = new List<string>();
	public List<string> unlockedAchievements = new List<string>();

	/// <summary>
	/// This only logs. The Google Play services plugin opens the Play Games achievements screen
	/// here, and its leaderboard call likewise opens a screen.
	/// </summary>
	public void showAchivmentsUI()
	{
		Console.WriteLine("[GooglePlay] achievements screen (unlocked: " + string.Join(", ", unlockedAchievements) + ")");
	}

	public void showLeaderBoardById(string leaderboardId)
	{
		Console.WriteLine("[GooglePlay] leaderboard screen " + leaderboardId);
	}

	public void submitScoreById(string leaderboardId, int score)
	{
		submittedScores.Add(leaderboardId + ":" + score);
		Console.WriteLine("[GooglePlay] score " + score + " submitted to " + leaderboardId);
	}

	public void unlockAchievementById(string id)
	{
		unlockedAchievements.Add(id);
		Console.WriteLine("[GooglePlay] achievement unlocked " + id);
	}
}

public class GoogleCloudManager : Singleton<GoogleCloudManager>
{
	public const int SlotCount = 4;

	private static string SlotPath(int slot)
	{
		return Path.Combine(Application.persistentDataPath, "cloud_slot" + slot + ".bin");
	}

	public void loadAllStates()
	{
		Console.WriteLine("[GooglePlay] cloud slots loaded");
		dispatch("all_states_loaded");
	}

	// Null when the slot was never written.
	public byte[] GetStateData(int slot)
	{
		if (slot < 0 || slot >= SlotCount || !File.Exists(SlotPath(slot)))
		{
			return null;
		}
		return File.ReadAllBytes(SlotPath(slot));
	}

	/// <summary>
	/// This writes a local file, whereas the plugin sends the data to Google's cloud save service.
	/// </summary>
	public void updateState(int slot, byte[] data)
	{
		try
		{
			if (slot < 0 || slot >= SlotCount)
			{
				throw new ArgumentOutOfRangeException("slot", "no cloud slot " + slot);
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(SlotPath(slot), data ?? new byte[0]);
		}
		catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
		{
			Console.WriteLine("[GooglePlay] cloud slot " + slot + " not saved: " + ex.Message);
			dispatch("state_update_failed", slot);
			return;
		}
		Console.WriteLine("[GooglePlay] cloud slot " + slot + " saved (" + (data == null ? 0 : data.Length) + " bytes)");
		dispatch("state_updated", slot);
	}
}
