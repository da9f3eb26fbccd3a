using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's texts by key, from the language table shipped beside the program
/// (Resources/Localization.json). A key the table lacks reads as itself.
/// </summary>
public static class Localization
{
	private const string TablePath = "Resources/Localization.json";

	private static Hashtable table;

	private static Hashtable Table
	{
		get
		{
			if (table == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, TablePath);
				if (File.Exists(path))
				{
					table = HTTP.JsonSerializer.Decode<Hashtable>(File.ReadAllText(path));
				}
				if (table == null)
				{
					Debug.LogError("Localization: no language table at " + path);
					table = new Hashtable();
				}
			}
			return table;
		}
	}

	public static bool Exists(string key)
	{
		return key != null && Table.ContainsKey(key);
	}

	public static string Get(string key)
	{
		return Exists(key) ? Convert.ToString(Table[key]) : key;
	}
}
