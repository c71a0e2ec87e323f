// Stand-in for the Unity engine: PlayerPrefs (a file in persistentDataPath), Application, Debug, Random and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				// The folder comes from GAME_DATA_DIR or else a folder under the user's home, and
				// it is created on every read, unlike Unity's platform folder named by company and
				// product.
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// one entry a line: "i" or "f", tab, value, tab, key
		internal static void Load()
		{
			values.Clear();
			loaded = true;
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t', 3);
				if (p.Length != 3)
					continue;
				if (p[0] == "i")
					values[p[2]] = int.Parse(p[1], CultureInfo.InvariantCulture);
				else
					values[p[2]] = float.Parse(p[1], CultureInfo.InvariantCulture);
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
				sb.Append(kv.Value is int ? "i\t" : "f\t").Append(((IFormattable)kv.Value).ToString("R", CultureInfo.InvariantCulture))
					.Append('\t').Append(kv.Key).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		static T Get<T>(string key)
		{
			if (!loaded)
				Load();
			object v;
			return values.TryGetValue(key, out v) && v is T t ? t : default(T);
		}

		// every change goes to the file at once, so nothing is lost when the host stops
		static void Set(string key, object value)
		{
			if (!loaded)
				Load();
			values[key] = value;
			Save();
		}

		public static int GetInt(string key) { return Get<int>(key); }
		public static float GetFloat(string key) { return Get<float>(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static bool HasKey(string key)
		{
			if (!loaded)
				Load();
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			loaded = true;
			Save();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with 0 at start and on Reset, so every run gives the same
		/// sequence, where Unity picks a different seed each time it starts.
		/// </summary>
		static System.Random rng = new System.Random(0);

		internal static void Reset() { rng = new System.Random(0); }

		// max excluded; an empty range gives min
		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }

		// both ends included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
	}

	public static class Resources
	{
		// the art is absent: every asset loads as a blank placeholder texture
		public static Object Load(string path)
		{
			Texture2D t = new Texture2D(2, 2);
			t.name = path;
			return t;
		}
	}
}
