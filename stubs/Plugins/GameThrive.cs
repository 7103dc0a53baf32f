// Stand-in for the GameThrive push SDK: keeps the notification handler for the host, a push id kept in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameThrive
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public delegate void IdsAvailable(string playerID, string pushToken);

	private static NotificationReceived notificationHandler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		notificationHandler = inNotificationDelegate;
		Console.WriteLine("[GameThrive] init (app " + appId + ")");
	}

	// The host's `push` command: a notification arrives with its additional data.
	public static void DeliverNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		Console.WriteLine("[GameThrive] notification \"" + message + "\"" + (additionalData == null ? "" : " data " + string.Join(", ", additionalData.Select(kv => kv.Key + "=" + kv.Value))));
		if (notificationHandler == null)
		{
			Console.WriteLine("[GameThrive] no handler: Init was not called");
			return;
		}
		notificationHandler(message, additionalData, isActive);
	}

	/// <summary>
	/// The player id is a local random GUID rather than one issued by the service, and the push
	/// token is always empty.
	/// </summary>
	public static void GetIdsAvailable(IdsAvailable inIdsAvailableDelegate)
	{
		string path = Path.Combine(Application.persistentDataPath, "push_id");
		if (!File.Exists(path))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, Guid.NewGuid().ToString());
		}
		string id = File.ReadAllText(path).Trim();
		Console.WriteLine("[GameThrive] player id " + id);
		inIdsAvailableDelegate(id, "");
	}

	public static void SendTag(string tagName, string tagValue)
	{
		Console.WriteLine("[GameThrive] tag " + tagName + " = " + tagValue);
	}
}
