// Stand-in for the Unity engine API: PlayerPrefs (in memory, saved to EngineLoop.PrefsFile).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return data.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			data[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			data[key] = value;
		}

		public static void SetString(string key, string value)
		{
			data[key] = value;
		}

		public static void DeleteKey(string key)
		{
			data.Remove(key);
		}

		public static void Save()
		{
			// Writes only when PrefsFile is set. With none set, Save does nothing and values live
			// only in memory, unlike Unity, which stores them in the platform's own storage.
			string file = EngineLoop.PrefsFile;
			if (file == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in EngineLoop.SavedPrefs)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		internal static void Load(string file)
		{
			if (file == null || !File.Exists(file))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "int")
				{
					data[key] = int.Parse(text, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "float")
				{
					data[key] = float.Parse(text, CultureInfo.InvariantCulture);
				}
				else
				{
					data[key] = text;
				}
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
