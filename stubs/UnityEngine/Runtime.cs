// Stand-in for Unity's runtime services that the scripts call: Time, PlayerPrefs (kept in memory),
// Debug (to standard output), Screen, SleepTimeout, SystemInfo (a desktop here), Handheld and the
// inspector attributes.
using System;
using System.Collections.Generic;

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
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static void SetInt (string key, int value) { values [key] = value; }

		public static int GetInt (string key) { return values.ContainsKey (key) && values [key] is int ? (int)values [key] : 0; }

		public static void SetString (string key, string value) { values [key] = value; }

		public static string GetString (string key) { return values.ContainsKey (key) && values [key] is string ? (string)values [key] : ""; }

		public static bool HasKey (string key) { return values.ContainsKey (key); }

		public static void Save () { }

		public static void DeleteAll () { values.Clear (); }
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
