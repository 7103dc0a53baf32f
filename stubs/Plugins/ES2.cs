// Stand-in for the Easy Save 2 plugin: each "File.txt?tag=name" file is a JSON object (tag -> value) in the data folder.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T param, string identifier)
	{
		Write(identifier, JsonSerializer.SerializeToNode(param));
	}

	public static void Save<T>(T[] param, string identifier)
	{
		Write(identifier, JsonSerializer.SerializeToNode(param));
	}

	public static bool Exists(string identifier)
	{
		string tag;
		JsonObject file = Read(identifier, out tag);
		return file != null && file.ContainsKey(tag);
	}

	public static T Load<T>(string identifier)
	{
		return Value(identifier).Deserialize<T>();
	}

	public static T[] LoadArray<T>(string identifier)
	{
		return Value(identifier).Deserialize<T[]>();
	}

	private static JsonNode Value(string identifier)
	{
		string tag;
		JsonObject file = Read(identifier, out tag);
		if (file == null || !file.ContainsKey(tag))
		{
			throw new IOException("ES2: no data saved for \"" + identifier + "\"");
		}
		return file[tag];
	}

	// "Gamedata.txt?tag=bgmon" -> path of Gamedata.txt in the data folder, tag "bgmon" (no tag: "").
	private static string PathOf(string identifier, out string tag)
	{
		int q = identifier.IndexOf("?tag=");
		string file = q < 0 ? identifier : identifier.Substring(0, q);
		tag = q < 0 ? "" : identifier.Substring(q + 5);
		return Path.Combine(Application.persistentDataPath, file);
	}

	private static JsonObject Read(string identifier, out string tag)
	{
		string path = PathOf(identifier, out tag);
		return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
	}

	private static void Write(string identifier, JsonNode value)
	{
		string tag;
		JsonObject file = Read(identifier, out tag) ?? new JsonObject();
		file[tag] = value;
		string path = PathOf(identifier, out tag);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}
}
