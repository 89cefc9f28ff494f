/*
 * Builds Class objects from JSON files. loadClasses reads each path with jsonFromFile and hands
 * the parsed object to the constructor, which copies the id, name and sprite index. getSprite
 * later resolves that index through GameController.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using UnityEngine;

public class Class
{
	private int id;
	private string name;
	private int sprite;
	private List<Module> modules;
	private ClassType type;

	public Class(JObject json,ClassType type)
	{
		this.type = type;
		id = (int)json["id"];
		name = (string)json["name"];
		sprite = (int)json["sprite"];
	}

	public Sprite getSprite()
	{
		return GameController.getSprite(this.sprite);
	}

	/// <summary>
	/// The root token must be a JSON object, because an array root fails the cast.
	/// </summary>
	public static JObject jsonFromFile(string jsonPath)
	{
		using (StreamReader reader = File.OpenText(jsonPath))
			return (JObject)JToken.ReadFrom (new JsonTextReader (reader));
	}

	public static Class[] loadClasses(string[] filenames, ClassType type)
	{
		Class[] result = new Class[filenames.Length];
		for (int i = 0; i < filenames.Length; i++)
		{
			result [i] = new Class (Class.jsonFromFile (filenames[i]),type);
		}
		return result;
	}
}
