// Stand-in for Unity's PlayerPrefs: values kept in memory and in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, object> Values
		{
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, object>();
				}
				return values;
			}
		}

		internal static void Forget()
		{
			values = null;
		}

		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		private static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && (v is double || v is float) ? System.Convert.ToSingle(v) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
