// Stand-in for the Unity engine's static services (not rebuilt here): Time, Input, Resources, Application, Screen, Debug, Mathf and their enums.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum SystemLanguage
	{
		English,
		Korean,
		Unknown
	}

	public static class Time
	{
		// Seconds of the current frame, times timeScale.
		public static float deltaTime => Engine.deltaTime;

		public static float unscaledDeltaTime => Engine.unscaledDeltaTime;

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = Math.Max(0f, value); }
		}
	}

	public static class Input
	{
		// True during the one Frame after Engine.KeyDown(key).
		public static bool GetKeyDown(KeyCode key) => Engine.IsKeyDown(key);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadAsset(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance) => Engine.LoadAsset(path, systemTypeInstance);

		public static T Load<T>(string path) where T : Object => (T)Engine.LoadAsset(path, typeof(T));

		// Nothing is held in memory beyond what the scene references.
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Application
	{
		static SystemLanguage? language;
		static string dataPath;

		// GAME_LANGUAGE (a SystemLanguage name), English when unset, Unknown when not a known name.
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (language.HasValue)
					return language.Value;
				string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				if (string.IsNullOrEmpty(setting))
					return SystemLanguage.English;
				SystemLanguage parsed;
				if (Enum.TryParse(setting.Trim(), true, out parsed) && Enum.IsDefined(typeof(SystemLanguage), parsed) && !char.IsDigit(setting.Trim()[0]))
					return parsed;
				return SystemLanguage.Unknown;
			}
			set { language = value; }
		}

		// GAME_DATA_DIR, else $HOME/.local/share/runner-game; created if missing. Tests may set another folder.
		public static string persistentDataPath
		{
			get
			{
				string path = dataPath;
				if (path == null)
				{
					path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					if (string.IsNullOrEmpty(path))
					{
						string home = Environment.GetEnvironmentVariable("HOME");
						if (string.IsNullOrEmpty(home))
							home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
						path = Path.Combine(home, ".local", "share", "runner-game");
					}
				}
				Directory.CreateDirectory(path);
				return path;
			}
			set { dataPath = value; }
		}

		public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);

		public static void Quit()
		{
			Console.WriteLine("[Application] Quit");
			Engine.quitRequested = true;
		}
	}

	// A fixed portrait phone screen; nothing is drawn.
	public static class Screen
	{
		public static int width => 720;

		public static int height => 1280;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(Text(message));

		public static void LogWarning(object message) => Console.WriteLine("[Warning] " + Text(message));

		public static void LogError(object message) => Console.WriteLine("[Error] " + Text(message));

		static string Text(object message) => message == null ? "Null" : message.ToString();
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
	}
}
