/*
 * Checks the race's behaviour by playing it through text commands only. Each test starts from the
 * state the Play base builds: PlayerPrefs cleared, Commands.Begin run, console output captured,
 * and any "Error:" printed during a Do call fails the test. The Game, Car and Rival helpers read
 * the GameManager singleton's raceCars and each car's RankingScript. Assertions then inspect scene
 * objects found by name, PlayerPrefs, Time.timeScale and RCC_Settings.Instance. These are shared
 * across tests, which the assembly attribute forces to run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The race's jobs (R1 to R15 of shared/jobs.md) and the rules they rest on, played through the start.</summary>
public class RaceTests : Play
{
	static GameManager Game { get { return GameManager.GMInstance; } }

	static RankingScript Car (string name)
	{
		return Find (name).GetComponent<RankingScript> ();
	}

	/// <summary>The AI car spawned at start point i (1 to 4).</summary>
	static string Rival (int i)
	{
		// Index 0 of raceCars is never returned here, so callers pass 1 to 4 only.
		return Game.raceCars [i].name;
	}

	[Fact]
	public void RaceSetsUpTheLevelTheCarsAndTheCameras ()
	{
		// Choosing wheel 4 in the menu before racing is what the check on plates[4] at the end of
		// this test depends on.
		Do ("MenuButton 3", "wait 0.6", "wheelpreview 4", "MenuButton 1", "wait 0.1");
		Assert.True (Shown ("Level1"));
		Assert.False (Shown ("Level2"));
		GameObject player = Find ("Player");
		Assert.Equal ("Player", player.tag);
		// The player starts at Start5, so in a fresh race it holds place 5 until it moves.
		Assert.Equal (Find ("Start5").transform.position, player.transform.position);
		Assert.Equal (Find ("Start1").transform.position, Game.raceCars [1].transform.position);
		string[] rivals = Enumerable.Range (1, 4).Select (Rival).ToArray ();
		Assert.Equal (4, rivals.Distinct ().Count ());
		Assert.DoesNotContain ("Player", rivals);
		Assert.All (Game.raceCars, c => Assert.Equal (16, c.GetComponent<RankingScript> ().waypoints.Count));
		Assert.All (Game.raceCars, c => Assert.Equal (1, c.GetComponent<RankingScript> ().maxlap));
		// The minimap size and height set here are the same height that MinimapFollowsThePlayer
		// expects to stay fixed.
		Assert.Equal (50, Get<Camera> ("MinimapCamera").orthographicSize);
		Assert.Equal (100, Find ("MinimapCamera").transform.position.y);
		Assert.Same (player.transform, Get<SmoothFollow> ("MainCamera").target);
		Assert.Equal (RCC_Settings.ControllerType.Keyboard, RCC_Settings.Instance.controllerType);
		Assert.False (Shown ("Gas"));
		Assert.Equal (PlayerPrefsX.GetColorArray ("CarColor") [0], player.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterial.color);
		Assert.All (player.GetComponentsInChildren<CarWheelPlateScript> (), w => Assert.True (w.plates [4].activeSelf && !w.plates [0].activeSelf));
	}

	[Fact]
	public void CountdownHoldsTheCarsStepsTheImagesAndWaitsWhilePaused ()
	{
		Do ("MenuButton 1", "wait 0.1");
		Assert.All (Game.raceCars, c => Assert.True (c.GetComponent<Rigidbody> ().isKinematic));
		Assert.Null (Get<Image> ("CountImage1").sprite);
		// The countdown steps every 1.5 s of running time. After 0.1 + 1.5 s "Three" is on
		// CountImage1.
		Do ("wait 1.5");
		Assert.Equal ("Three", Get<Image> ("CountImage1").sprite.name);
		// With the game paused for 3 s, CountImage3 is still empty, so paused time does not
		// advance the countdown.
		Do ("PauseMenu 1", "wait 3");
		Assert.Null (Get<Image> ("CountImage3").sprite);
		Do ("PauseMenu 2", "wait 1.5");
		Assert.Equal ("Two", Get<Image> ("CountImage3").sprite.name);
		Do ("wait 1.5");
		Assert.Equal ("One", Get<Image> ("CountImage2").sprite.name);
		Assert.False (Game.StartGame);
		// Unpaused time now totals 0.1 + 1.5 × 4 = 6.1 s, which is why other tests wait 6.5 s to
		// be past the start.
		Do ("wait 1.5");
		Assert.False (Get<Image> ("CountImage1").enabled);
		Assert.True (Game.StartGame);
		Assert.All (Game.raceCars, c => Assert.False (c.GetComponent<Rigidbody> ().isKinematic));
	}

	[Fact]
	public void DrivingCountsLapsWarnsOfTheWrongWayAndArmsTheFinish ()
	{
		// Level selection starts at 3 laps, so StartLevel presses the previous button once to
		// reach 2.
		StartLevel (0, 2);
		Assert.Equal ("2", Get<Text> ("MaxLap").text);
		Drive ("Player", 1, 6);
		Assert.False (Get<Image> ("WrongWay").enabled);
		// Stepping back from waypoint 5 to 4 turns on the wrong-way image, and driving forward
		// again clears it.
		Drive ("Player", 5, 4);
		Assert.True (Get<Image> ("WrongWay").enabled);
		Drive ("Player", 5, 14);
		Assert.False (Get<Image> ("WrongWay").enabled);
		Assert.Equal ("1", Get<Text> ("Lap").text);
		Assert.False (Shown ("Finish"));
		// Reaching waypoint 15 is what raises the lap count to 2 and shows the finish for the
		// final lap.
		Drive ("Player", 15, 15);
		Assert.Equal ("2", Get<Text> ("Lap").text);
		Assert.True (Shown ("Finish"));
	}

	[Fact]
	public void PlaceIsShownFromEveryCarsProgress ()
	{
		Do ("MenuButton 1", "wait 6.5");
		// The player is fifth until moving, then passes the unmoved rivals. Rival 2 reaching
		// waypoint 5, past the player's 3, pushes it to second.
		Assert.Equal ("5", Get<Text> ("Rank").text);
		Drive ("Player", 1, 3);
		Assert.Equal ("1", Get<Text> ("Rank").text);
		Drive (Rival (2), 1, 5);
		Assert.Equal ("2", Get<Text> ("Rank").text);
	}

	[Fact]
	public void FinishStopsTheCarsAndAWinPaysAndUnlocks ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Drive ("Player", 1, 3);
		// Rival 1 crosses the finish first without having driven. That halts only its own control
		// and shows no results.
		Do ("trigger finish " + Rival (1));
		Assert.False (Find (Rival (1)).GetComponent<RCC_CarControllerV3> ().canControl);
		Assert.False (Shown ("GameOverMenu"));
		Do ("trigger finish");
		RCC_CarControllerV3 player = Get<RCC_CarControllerV3> ("Player");
		Assert.False (player.canControl);
		Assert.Equal (1, player.brakeInput);
		Assert.True (Shown ("GameOverMenu"));
		Assert.False (Shown ("RaceUI"));
		// The player still takes slot 1 and the first-place 3000, so results follow track
		// progress, not the order of crossing.
		Assert.Equal ("Player", Get<Text> ("Name1").text);
		// Both sides are sorted, so the rivals may fill slots 2 to 5 in any order.
		Assert.Equal (Enumerable.Range (1, 4).Select (Rival).OrderBy (n => n), Enumerable.Range (2, 4).Select (i => Get<Text> ("Name" + i).text).OrderBy (n => n));
		Assert.Equal ("3000", Get<Text> ("MoneyValue").text);
		Assert.True (Shown ("LevelLabel"));
		Assert.Equal (3000, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Unlock"));
	}

	[Theory]
	[InlineData (1, 2000)]
	[InlineData (2, 1000)]
	[InlineData (3, 0)]
	public void LowerPlacesPayLessAndUnlockNothing (int ahead, int money)
	{
		Do ("MenuButton 1", "wait 6.5");
		Drive ("Player", 1, 3);
		// Each listed rival is moved to waypoint 4, past the player's 3. With one ahead the player
		// is second and gets 2000; with three ahead it is fourth and gets 0, so each place below
		// first pays 1000 less.
		for (int i = 1; i <= ahead; i++)
			Drive (Rival (i), 4, 4);
		Do ("trigger finish");
		Assert.Equal (money, PlayerPrefs.GetInt ("Money"));
		// The money label appears only when something was paid.
		Assert.Equal (money > 0, Shown ("MoneyLabel"));
		Assert.False (Shown ("LevelLabel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock"));
	}

	[Fact]
	public void OnlyAWinOnTheHighestUnlockedLevelUnlocksTheNextUpToTwelve ()
	{
		WinRace ();
		// Replaying level 0 after it is already won leaves Unlock at 2, because it is not the
		// highest unlocked level.
		StartLevel (0, 1);
		Win ();
		Do ("Next", "wait 0.1");
		Assert.Equal (2, PlayerPrefs.GetInt ("Unlock"));
		// Wins on levels 1 to 10 raise Unlock from 2 to 12. The win on level 11 would make 13 but
		// leaves it at 12, and StartLevel steps laps from 3 down to 1.
		for (int k = 1; k < 12; k++) {
			StartLevel (k, 1);
			Win ();
			Do ("Next", "wait 0.1");
		}
		Assert.Equal (12, PlayerPrefs.GetInt ("Unlock"));
		Assert.False (Find ("LevelLock12").activeSelf);
	}

	[Fact]
	public void PowerUpTurnsOnTheNitroForItsTimeThenGoesOff ()
	{
		// The pickup's effects begin on the same command: sound, timer, depth of field, and
		// removal of the tagged PowerUp object.
		Do ("MenuButton 1", "wait 6.5", "trigger PowerUp");
		Assert.True (Get<AudioSource> ("PowerUpSound").isPlaying);
		Assert.True (Shown ("PowerUpTimer"));
		Assert.True (Get<DepthOfFieldDeprecated> ("MainCamera").enabled);
		Assert.Null (GameObject.FindGameObjectWithTag ("PowerUp"));
		Do ("wait 0.1");
		Assert.True (Get<RCC_CarControllerV3> ("Player").useNOS);
		Assert.True (Car ("Player").Boost [0].activeSelf);
		Do ("wait 1.5");
		// About 1.6 s after pickup the timer reads 00:03, and by 4.7 s the nitro and the camera
		// effect are off again.
		Assert.Equal ("00:03", Get<Text> ("Time").text);
		Do ("wait 3.1");
		Assert.False (Shown ("PowerUpTimer"));
		Assert.False (Get<RCC_CarControllerV3> ("Player").useNOS);
		Assert.False (Get<DepthOfFieldDeprecated> ("MainCamera").enabled);
	}

	[Fact]
	public void WaterSplashesJumpsLandAndAirborneCarsBoost ()
	{
		// Riding on the Ride ground turns on the wheel water effects and sets the rear-left camber
		// to 90. Road ground sets both back.
		Do ("MenuButton 1", "wait 6.5", "ground Player Ride", "wait 0.1");
		RankingScript player = Car ("Player");
		Assert.True (player.FrontLeftWheelWater.activeSelf && player.RearRightWheelWater.activeSelf);
		Assert.Equal (90, player.Controller.RearLeftWheelCollider.camber);
		Do ("ground Player Road", "wait 0.1");
		Assert.False (player.FrontLeftWheelWater.activeSelf);
		Assert.Equal (0, player.Controller.RearLeftWheelCollider.camber);

		// Landing on Ride after leaving a Jump clears the jump flag, levels the pitch to 0 and
		// sets the velocity to 50 along the car's forward direction.
		Do ("move Player 2", "leave Jump", "trigger Ride");
		Assert.True (Get<AudioSource> ("WaterSplash").isPlaying);
		Assert.False (player.Jump);
		Assert.Equal (player.transform.forward * 50, Get<Rigidbody> ("Player").velocity);
		Assert.Equal (0, player.transform.eulerAngles.x);

		Assert.False (player.Boost [0].activeSelf);
		// While airborne, the player lights Boost[0] but the rival lights Boost[1]. The rival's
		// boost goes off once it is grounded.
		Do ("ground Player air", "ground " + Rival (1) + " air", "wait 0.1");
		Assert.True (player.Boost [0].activeSelf);
		Assert.True (Car (Rival (1)).Boost [1].activeSelf);
		Do ("ground " + Rival (1) + " Road", "wait 0.1");
		Assert.False (Car (Rival (1)).Boost [1].activeSelf);
	}

	[Fact]
	public void ContactsVibrateSoundAndRespawnUntilGameOver ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Drive ("Player", 1, 3);
		// Do returns the captured console output, so the vibration is seen as the text it prints.
		Assert.Contains ("Handheld.Vibrate", Do ("hit Vibrate"));
		Do ("hit Boat", "unhit SpeedBreaker", "hit Mountain");
		Assert.True (Get<AudioSource> ("BoatCollision").isPlaying);
		Assert.True (Get<AudioSource> ("SpeedBreakerSound").isPlaying);
		// Hitting a Mountain puts the car, player or rival, back at height 1.
		Assert.Equal (1, Find ("Player").transform.position.y);
		Do ("move " + Rival (1) + " 5", "hit Mountain " + Rival (1));
		Assert.Equal (1, Find (Rival (1)).transform.position.y);

		Do ("move Player 3", "trigger finish");
		// After the player finishes, these contacts neither vibrate nor respawn, so the car stays
		// at height 0.
		Assert.DoesNotContain ("Handheld.Vibrate", Do ("hit Vibrate", "hit Mountain"));
		Assert.Equal (0, Find ("Player").transform.position.y);
	}

	[Fact]
	public void ResetCarPutsThePlayerOnItsWaypointFacingTheNext ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Drive ("Player", 1, 4);
		Do ("ResetCar");
		RankingScript player = Car ("Player");
		Vector3 at = player.waypoints [player.currentWaypoint].transform.position;
		Vector3 next = player.waypoints [player.currentWaypoint + 1].transform.position;
		// The reset places the car one unit above its current waypoint. The dot product above
		// 0.999 means it faces the next waypoint to within about 2.5 degrees.
		Assert.Equal (at + Vector3.up, player.transform.position);
		Assert.True (Vector3.Dot ((next - player.transform.position).normalized, player.transform.forward) > 0.999f);
	}

	[Fact]
	public void PauseMenuPausesResumesRestartsAndQuits ()
	{
		// Pause hides the race UI and sets timeScale to 0. Resume restores both.
		Do ("MenuButton 1", "wait 6.5", "PauseMenu 1");
		Assert.True (Shown ("PauseMenu"));
		Assert.False (Shown ("RaceUI"));
		Assert.Equal (0, Time.timeScale);
		Do ("PauseMenu 2");
		Assert.False (Shown ("PauseMenu"));
		Assert.True (Shown ("RaceUI"));
		Assert.Equal (1, Time.timeScale);
		Do ("PauseMenu 3");
		// Restart shows Loading briefly, then the race begins again with StartGame false, back in
		// the countdown.
		Assert.True (Shown ("Loading"));
		Do ("wait 0.1");
		Assert.False (Shown ("Loading"));
		Assert.False (Game.StartGame);
		Do ("PauseMenu 4", "wait 0.1");
		Assert.True (Shown ("MainMenu"));
	}

	[Fact]
	public void ControlMenuSwitchesTheSteeringAndResumes ()
	{
		Do ("MenuButton 1", "wait 6.5", "ControlMenu 1");
		Assert.True (Shown ("ControlMenu"));
		Assert.False (Shown ("PauseButton"));
		Assert.Equal (0, Time.timeScale);
		// Accelerometer steering moves the brake onto the Left button's position. Button steering
		// puts it back at (700, 80, 0).
		Do ("ControlMenu 2");
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.Equal (Find ("Left").transform.position, Find ("Brake").transform.position);
		Assert.False (Shown ("ControlMenu"));
		Assert.Equal (1, Time.timeScale);
		Do ("ControlMenu 3");
		Assert.False (RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.True (Shown ("Left") && Shown ("Right"));
		Assert.Equal (new Vector3 (700, 80, 0), Find ("Brake").transform.position);
		Do ("ControlMenu 4");
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.True (Shown ("SteeringWheel"));
		Assert.False (Shown ("Left") || Shown ("Right"));
	}

	[Fact]
	public void CameraButtonLooksBackWhileHeld ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Transform camera = Find ("MainCamera").transform, player = Find ("Player").transform;
		// A negative dot product means the camera is behind the car. It is in front only while
		// CamButton is held.
		Assert.True (Vector3.Dot (camera.position - player.position, player.forward) < 0);
		Do ("set CamButton on", "wait 0.1");
		Assert.True (Vector3.Dot (camera.position - player.position, player.forward) > 0);
		Do ("set CamButton off", "wait 0.1");
		Assert.True (Vector3.Dot (camera.position - player.position, player.forward) < 0);
	}

	[Fact]
	public void NextReturnsToTheLevelSelection ()
	{
		WinRace ();
		Assert.True (Shown ("LevelSelection"));
		Assert.False (Shown ("MainMenu"));
		// Next leaves IsNext at 1 and opens the level selection instead of the main menu.
		Assert.Equal (1, PlayerPrefs.GetInt ("IsNext"));
	}

	[Fact]
	public void NitroGaugeDrainsAndRefillsUntilFull ()
	{
		// Waiting only 0.1 s keeps the race in the countdown for the whole gauge check.
		Do ("MenuButton 1", "wait 0.1");
		Image gauge = Get<Image> ("NitroGauge");
		for (int i = 0; i < 10; i++)
			Do ("Decrease");
		Do ("InvokeRepeater", "wait 0.2");
		// One Decrease takes 0.005, since 0.955 falls to 0.95 after one more. Ten from full leave
		// 0.95, and one refill step adds 0.005.
		Assert.Equal (0.955f, gauge.fillAmount, 4);
		Do ("Decrease", "wait 4");
		// Four seconds after a Decrease the fill has not moved, so a Decrease stops the refilling
		// until InvokeRepeater is called again.
		Assert.Equal (0.95f, gauge.fillAmount, 4);
		Do ("InvokeRepeater", "wait 2.1");
		// Two refill steps land within 2.1 s, and the long wait ends with the fill at exactly 1.
		Assert.Equal (0.96f, gauge.fillAmount, 4);
		Do ("wait 14");
		Assert.Equal (1, gauge.fillAmount);
	}

	[Fact]
	public void MinimapFollowsThePlayer ()
	{
		Do ("MenuButton 1", "wait 6.5");
		Drive ("Player", 1, 4);
		Vector3 minimap = Find ("MinimapCamera").transform.position, player = Find ("Player").transform.position;
		Assert.Equal (new Vector3 (player.x, 100, player.z), minimap);
	}

	[Fact]
	public void StoreNameFillsTheResultSlotsInOrder ()
	{
		Do ("MenuButton 1", "wait 0.1");
		foreach (string name in new[] { "Ann", "Bob", "Cat", "Dan", "Eve", "Fay" })
			Do ("StoreName " + name);
		// The sixth name finds no free slot and is dropped. Slots fill in call order.
		Assert.Equal (new[] { "Ann", "Bob", "Cat", "Dan", "Eve" }, Enumerable.Range (1, 5).Select (i => Get<Text> ("Name" + i).text));
	}
}
