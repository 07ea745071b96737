// Stand-in for Easy Save 2 (a file save library): "file?tag=name" identifiers. Each file is a JSON file
// in Application.persistentDataPath holding its tags, each with its type, so string, bool, int and
// long come back as they went in. Every call goes to the disk.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	static JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static void Save<T>(T param, string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		JsonObject tags = ReadFile(file);
		if(tags == null)
			tags = new JsonObject();
		JsonObject entry = new JsonObject();
		entry["type"] = typeof(T).FullName;
		entry["value"] = JsonSerializer.SerializeToNode(param, typeof(T));
		tags[tag] = entry;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(file), tags.ToJsonString(writeOptions));
		Debug.Log("ES2: saved " + identifier);
	}

	public static T Load<T>(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		JsonObject tags = ReadFile(file);
		JsonObject entry = tags == null ? null : tags[tag] as JsonObject;
		if(entry == null)
		{
			Debug.LogError("ES2: nothing saved as " + identifier);
			return default(T);
		}
		System.Type type = System.Type.GetType((string)entry["type"]) ?? typeof(T);
		object value = entry["value"] == null ? null : entry["value"].Deserialize(type);
		if(value == null || value is T)
			return (T)value;
		return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
	}

	// "file": the file is there; "file?tag=name": the file holds that tag.
	public static bool Exists(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		if(tag == null)
			return File.Exists(PathOf(file));
		JsonObject tags = ReadFile(file);
		return tags != null && tags.ContainsKey(tag);
	}

	public static void Delete(string identifier)
	{
		string file;
		string tag;
		Parse(identifier, out file, out tag);
		if(File.Exists(PathOf(file)))
		{
			File.Delete(PathOf(file));
			Debug.Log("ES2: deleted " + file);
		}
	}

	static void Parse(string identifier, out string file, out string tag)
	{
		int q = identifier.IndexOf("?tag=");
		file = q < 0 ? identifier : identifier.Substring(0, q);
		tag = q < 0 ? null : identifier.Substring(q + 5);
	}

	static string PathOf(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	static JsonObject ReadFile(string file)
	{
		string path = PathOf(file);
		if(!File.Exists(path))
			return null;
		try
		{
			return JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
		}
		catch(JsonException e)
		{
			Debug.LogError("ES2: " + file + " is unreadable: " + e.Message);
			return null;
		}
	}
}
