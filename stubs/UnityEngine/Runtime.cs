// Stand-in for Unity's runtime services that the scripts call: Time, PlayerPrefs (kept in
// PlayerPrefs.txt), Debug (to standard output), Screen, SleepTimeout, SystemInfo (a desktop here),
// Handheld and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1;

		public static float time { get { return (float)Engine.time; } }
	}

	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, object> stored;

		// The keys, read from the file when first used: a line a key, "int" or "string", the key and
		// the value, tab-separated. A missing file is an empty store.
		static Dictionary<string, object> values {
			get {
				if (stored == null) {
					stored = new Dictionary<string, object> ();
					if (File.Exists (path))
						foreach (string[] line in File.ReadAllLines (path).Select (l => l.Split (new char[] { '\t' }, 3)))
							stored [line [1]] = line [0] == "int" ? int.Parse (line [2], CultureInfo.InvariantCulture) : (object)line [2];
				}
				return stored;
			}
		}

		public static void SetInt (string key, int value) { values [key] = value; }

		public static int GetInt (string key) { return values.ContainsKey (key) && values [key] is int ? (int)values [key] : 0; }

		public static void SetString (string key, string value) { values [key] = value; }

		public static string GetString (string key) { return values.ContainsKey (key) && values [key] is string ? (string)values [key] : ""; }

		public static bool HasKey (string key) { return values.ContainsKey (key); }

		public static void Save ()
		{
			File.WriteAllLines (path, values.Select (v => (v.Value is int ? "int\t" : "string\t") + v.Key + "\t" + Convert.ToString (v.Value, CultureInfo.InvariantCulture)));
		}

		public static void DeleteAll () { stored = new Dictionary<string, object> (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }

		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}

	public static class Handheld
	{
		public static void Vibrate () { Console.WriteLine ("Handheld.Vibrate"); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class HideInInspector : Attribute { }
}
