using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the start, as a player would: a fresh start (nothing stored, the
/// main menu loaded), then the start's commands. A logged error or exception fails the test.
/// </summary>
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter ();

	protected Play ()
	{
		Console.SetOut (log);
		PlayerPrefs.DeleteAll ();
		Commands.Begin ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Do (params string[] lines)
	{
		int from = log.GetStringBuilder ().Length;
		foreach (string line in lines)
			Commands.Run (line);
		string said = log.ToString ().Substring (from);
		Assert.DoesNotContain ("Error:", said);
		return said;
	}

	protected static GameObject Find (string name)
	{
		return Commands.Find (name);
	}

	protected static T Get<T> (string name)
	{
		return Find (name).GetComponent<T> ();
	}

	protected static bool Shown (string name)
	{
		return Find (name).activeInHierarchy;
	}

	/// <summary>Drives the car along its track from one waypoint to another, a waypoint at a time.</summary>
	protected void Drive (string car, int from, int to)
	{
		for (int i = from; from <= to ? i <= to : i >= to; i += from <= to ? 1 : -1)
			Do ("move " + car + " " + i, "wait 0.1");
	}

	/// <summary>Races level k (0 for the first) over that many laps, through the level selection.</summary>
	protected void StartLevel (int k, int laps)
	{
		Do ("MenuButton 2", "wait 0.6", "EnterLap " + k);
		for (int i = 3; i != laps; i += laps > 3 ? 1 : -1)
			Do ("lapdailognextprev " + (laps > 3 ? 1 : 2));
		Do ("MenuButton 27", "wait 6.5");
	}

	/// <summary>Leads a one-lap race from the start of the track to the finish, in first place.</summary>
	protected void Win ()
	{
		Drive ("Player", 1, 3);
		Do ("trigger finish");
	}

	/// <summary>Wins a one-lap race started from the main menu, and comes back with Next.</summary>
	protected void WinRace ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Win ();
		Do ("Next", "wait 0.1");
	}
}
