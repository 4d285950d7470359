// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in a file whose path is the PLAYERPREFS_FILE
// environment variable (by default PlayerPrefs.txt in the user's application data folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner", "PlayerPrefs.txt");

		/// <summary>
		/// Read from a tab-separated text file on first use and cached; Forget drops the cache so
		/// the next call rereads the file, whereas Unity keeps its own store.
		/// </summary>
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t', 3);
						if (p.Length < 3) continue;
						values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
					}
				return values;
			}
		}

		internal static void Forget() => values = null;

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, lines);
		}
	}
}
