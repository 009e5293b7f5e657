// Stand-in for the PlayerPrefsX utility script: int and colour arrays kept in PlayerPrefs strings; a
// missing key reads as an empty array.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray (string key, int[] values)
	{
		PlayerPrefs.SetString (key, string.Join (",", values));
	}

	public static int[] GetIntArray (string key)
	{
		return Split (PlayerPrefs.GetString (key), ',').Select (int.Parse).ToArray ();
	}

	public static void SetColorArray (string key, Color[] values)
	{
		PlayerPrefs.SetString (key, string.Join (";", values.Select (c => string.Join (",", new[] { c.r, c.g, c.b, c.a }.Select (f => f.ToString ("R", CultureInfo.InvariantCulture))))));
	}

	public static Color[] GetColorArray (string key)
	{
		return Split (PlayerPrefs.GetString (key), ';').Select (c => {
			float[] f = c.Split (',').Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
			return new Color (f [0], f [1], f [2], f [3]);
		}).ToArray ();
	}

	static string[] Split (string stored, char separator)
	{
		return stored == "" ? new string[0] : stored.Split (separator);
	}
}
