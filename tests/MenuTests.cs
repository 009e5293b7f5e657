/*
 * Drives the game's main menu through text commands and checks what it shows and stores. Each test
 * sends presses, waits and settings through Do, then reads panels with Shown, components with Get
 * and saved values with PlayerPrefs and PlayerPrefsX. Money starts at 0, and the tests gain it
 * through WinRace, where one win shows 3000, so tests that buy a car or wheel style win first.
 * Panels that slide in are checked both before and after a wait of 0.6 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs (M1 to M14 of shared/jobs.md), played through the start.</summary>
public class MenuTests : Play
{
	/// <summary>
	/// Reads the shared material on the renderer of the car's first child, and GetChild throws if
	/// the car has no children.
	/// </summary>
	static Material Paint (string car)
	{
		return Find (car).transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterial;
	}

	/// <summary>
	/// The tests expect 40 for the colour and config close-ups and 60 back on the car menu,
	/// compared to three decimal places.
	/// </summary>
	static float FieldOfView ()
	{
		return Get<Camera> ("MenuCamera").fieldOfView;
	}

	[Fact]
	public void FirstLaunchStoresTheDefaultsAndShowsTheMainMenu ()
	{
		Assert.Equal (new[] { 1, 0, 0 }, PlayerPrefsX.GetIntArray ("PurhcaseCar"));
		Assert.Equal ("0", PlayerPrefs.GetString ("WheelPurchase"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Unlock"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SFX"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Music"));
		Assert.True (PlayerPrefs.HasKey ("Money"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Money"));
		// CarColor holds one colour per car, equal to each car's current paint, in the order Car1,
		// Car2, Car3.
		Color[] colours = PlayerPrefsX.GetColorArray ("CarColor");
		Assert.Equal (new[] { Paint ("Car1").color, Paint ("Car2").color, Paint ("Car3").color }, colours);
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("LevelSelection"));
		Assert.Equal ("0", Get<Text> ("Money").text);
		// Carriage returns are dropped so the indented Canvas dump matches with either line
		// ending.
		Assert.Contains ("  MainMenu\n    Money \"0\"", Do ("show Canvas").Replace ("\r", ""));
	}

	[Fact]
	public void SavedProgressIsShownWhenTheMenuLoadsAgain ()
	{
		WinRace ();
		Assert.True (Shown ("LevelSelection"));
		Assert.False (Shown ("MainMenu"));
		Assert.Equal ("3000", Get<Text> ("Money").text);
		// The later checks show these commands took effect: Car2 is bought and painted green,
		// music is muted and a race is run on the level that the win unlocked.
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15", "MenuButton 17", "MenuButton 20");
		Do ("set Picker2 0,1,0", "MenuButton 22", "MenuButton 4", "set MusicToggle off", "MenuButton 18");
		Do ("MenuButton 13", "wait 0.6", "EnterLap 1", "MenuButton 27", "wait 0.1", "PauseMenu 4", "wait 0.1");

		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("LevelSelection"));
		// Money is back to 0 because the 3000 won went on Car2, whose price is 3000.
		Assert.Equal ("0", Get<Text> ("Money").text);
		Assert.True (Shown ("Car2"));
		Assert.Equal (new Color (0, 1, 0), Paint ("Car2").color);
		Assert.True (Get<AudioSource> ("BgMusic").mute);
		Assert.False (Get<Toggle> ("MusicToggle").isOn);
		// One won race unlocks the second level but not the third.
		Assert.False (Find ("LevelLock2").activeSelf);
		Assert.True (Find ("LevelLock3").activeSelf);
		Do ("quit");
		Commands.Begin ();
		Assert.Equal (new Color (0, 1, 0), Paint ("Car2").color);
	}

	[Fact]
	public void CarMenuBrowsesTheCarsWithTheirStatsLocksAndPrices ()
	{
		// The car menu is not shown right after the press, only 0.6 seconds later.
		Do ("MenuButton 3");
		Assert.False (Shown ("CarsMenu"));
		Assert.Equal (2, Find ("Car3").GetComponent<CarsProperty> ().wheels [0].GetComponent<CarWheelPlateScript> ().wheelStyle);
		Do ("wait 0.6");
		Assert.True (Shown ("CarsMenu"));
		Assert.False (Shown ("CarPrev"));
		Assert.False (Shown ("CarLock"));

		Do ("MenuButton 7");
		Assert.True (Shown ("Car2"));
		Assert.False (Shown ("Car1"));
		Assert.Equal (60, Get<Slider> ("SpeedSlider").value);
		Assert.Equal (70, Get<Slider> ("GearSlider").value);
		Assert.True (Shown ("CarLock"));
		Assert.Equal ("3000", Get<Text> ("CarPrice").text);
		Assert.True (Shown ("CarPrev"));

		// Car3 is the last of three cars, so the next arrow hides, and two steps back reach Car1,
		// whose speed slider reads 40.
		Do ("MenuButton 7");
		Assert.False (Shown ("CarNext"));
		Assert.Equal ("6000", Get<Text> ("CarPrice").text);
		Do ("MenuButton 8", "MenuButton 8");
		Assert.True (Shown ("Car1"));
		Assert.True (Shown ("CarNext"));
		Assert.False (Shown ("CarPrev"));
		Assert.Equal (40, Get<Slider> ("SpeedSlider").value);
	}

	[Fact]
	public void BoughtCarIsPaidForAndStaysOwnedAfterARace ()
	{
		WinRace ();
		WinRace ();
		// Two wins give 6000. The first purchase press opens a dialog that button 16 closes
		// unbought, then a second press and button 17 buy Car2 for 3000, leaving 3000.
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15");
		Assert.True (Shown ("PurchaseDialog"));
		Do ("MenuButton 16");
		Assert.False (Shown ("PurchaseDialog"));
		Do ("MenuButton 15", "MenuButton 17");
		Assert.False (Shown ("CarLock"));
		Assert.Equal ("3000", Get<Text> ("CarMoney").text);
		Assert.Equal (3000, PlayerPrefs.GetInt ("Money"));

		Do ("MenuButton 13", "EnterLap 0", "MenuButton 27", "wait 6.5", "PauseMenu 4", "wait 0.1");
		Assert.Equal ("3000", Get<Text> ("Money").text);
		Assert.True (Shown ("Car2"));
		Assert.False (Shown ("Car1"));
		Do ("MenuButton 3", "wait 0.6");
		Assert.False (Shown ("CarLock"));
	}

	[Fact]
	public void CarPurchaseNeedsMoneyAtLeastThePrice ()
	{
		// With 0 money the 3000 car is refused. After one win, money equal to the price is enough
		// to open the purchase dialog.
		Do ("MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15");
		Assert.True (Shown ("InsufficientMoney"));
		Assert.False (Shown ("PurchaseDialog"));

		WinRace ();
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15");
		Assert.True (Shown ("PurchaseDialog"));
	}

	[Fact]
	public void CarChoiceStoresTheWheelStylesAndRefusesALockedCar ()
	{
		Do ("MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 12");
		Assert.True (Shown ("InvalidSelection"));
		Assert.Equal ("Select Unlocked Car..!!", Get<Text> ("ErrorMessage").text);
		Assert.True (Shown ("CarsMenu"));
		Do ("closeDialog InvalidSelection", "MenuButton 13");
		Assert.True (Shown ("InvalidSelection"));
		Assert.True (Shown ("CarsMenu"));

		// Back on the unlocked Car1, previewing style 5 and choosing stores 5 as the first entry
		// of ids, and the main menu follows 0.6 seconds later.
		Do ("closeDialog InvalidSelection", "MenuButton 8", "wheelpreview 5", "MenuButton 12");
		Assert.Equal (5, PlayerPrefsX.GetIntArray ("ids") [0]);
		Assert.False (Shown ("CarsMenu"));
		Do ("wait 0.6");
		Assert.True (Shown ("MainMenu"));
		Do ("MenuButton 3", "wait 0.6", "MenuButton 13", "wait 0.6");
		Assert.False (Shown ("CarsMenu"));
		Assert.True (Shown ("LevelSelection"));
	}

	[Fact]
	public void WheelStylesArePreviewedBoughtAndPutOn ()
	{
		Do ("MenuButton 3", "wait 0.6", "MenuButton 21", "WheelLockSetting");
		Assert.True (Shown ("WheelScroll"));
		Assert.False (Shown ("CarsMenu"));
		Assert.False (Shown ("WheelLock1"));
		Assert.True (Shown ("WheelLock4"));
		Assert.Equal ("1500", Get<Text> ("WheelPrice4").text);
		Do ("wheelpreview 3");
		// The previewed style is the active child of each wheel, so style 3 turns child 3 on and
		// child 0 off.
		Assert.True (Find ("Car1").GetComponent<CarsProperty> ().wheels [2].transform.GetChild (3).gameObject.activeSelf);
		Assert.False (Find ("Car1").GetComponent<CarsProperty> ().wheels [2].transform.GetChild (0).gameObject.activeSelf);
		Do ("MenuButton 23", "MenuButton 17");
		Assert.True (Shown ("InsufficientMoney"));
		Do ("closeDialog InsufficientMoney", "plates 3");
		Assert.True (Shown ("InvalidSelection"));

		WinRace ();
		// One win's 3000 buys style 3 at 1500, leaving 1500. After a second win, style 3 shows
		// unlocked and putting it on sets wheelStyle to 3.
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 21", "wheelpreview 3", "WheelbackButton");
		Assert.True (Shown ("PurchaseDialog"));
		Do ("MenuButton 17");
		Assert.False (Shown ("WheelSelectMenu"));
		Assert.Equal ("1500", Get<Text> ("CarMoney").text);

		WinRace ();
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 21", "WheelLockSetting", "plates 0", "plates 3");
		Assert.False (Shown ("WheelLock4"));
		Assert.False (Shown ("InvalidSelection"));
		Assert.Equal (3, Find ("Car1").GetComponent<CarsProperty> ().wheels [0].GetComponent<CarWheelPlateScript> ().wheelStyle);
		Do ("MenuButton 23");
		Assert.False (Shown ("WheelSelectMenu"));
		Assert.True (Shown ("CarsMenu"));
	}

	[Fact]
	public void BuyingWheelStyle10LeavesStyle1Unsold ()
	{
		WinRace ();
		// Style 10 uses up all 3000, yet style 1 still opens the purchase dialog, so buying one
		// style leaves the other unbought.
		Do ("MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 21", "wheelpreview 10", "MenuButton 23", "MenuButton 17");
		Assert.Equal ("0", Get<Text> ("CarMoney").text);
		Do ("MenuButton 21", "wheelpreview 1", "MenuButton 23");
		Assert.True (Shown ("PurchaseDialog"));
	}

	[Fact]
	public void ColourMenuStoresThePickedColourThatTheRaceCarWears ()
	{
		Do ("MenuButton 3", "wait 0.6", "MenuButton 20", "wait 3");
		Assert.True (Shown ("ColorPickerMenu"));
		Assert.True (Shown ("Picker1"));
		Assert.False (Shown ("CarsMenu"));
		Assert.Equal (40, FieldOfView (), 3);
		Do ("ColorButton 1", "wait 3");
		Assert.Equal (Vector3.one, Find ("ColorPicker").transform.localScale);
		Do ("ColorButton 2", "wait 3");
		Assert.Equal (Vector3.zero, Find ("ColorPicker").transform.localScale);
		Assert.False (Shown ("Picker1"));

		// The blue picked for Car1 is stored as CarColor entry 0 and worn by the Player car in the
		// race.
		Do ("set Picker1 0,0,1", "MenuButton 22", "wait 3");
		Assert.Equal (new Color (0, 0, 1), PlayerPrefsX.GetColorArray ("CarColor") [0]);
		Assert.False (Shown ("ColorPickerMenu"));
		Assert.True (Shown ("CarsMenu"));
		Assert.Equal (60, FieldOfView (), 3);
		Do ("MenuButton 1", "wait 0.1");
		Assert.Equal (new Color (0, 0, 1), Paint ("Player").color);
	}

	[Fact]
	public void CarConfigPanelOpensWithTheCloseUpAndCloses ()
	{
		Do ("MenuButton 3", "wait 0.6", "MenuButton 24", "wait 3");
		Assert.True (Shown ("CarConfigMenu"));
		Assert.True (Shown ("CarConfigDialog"));
		Assert.False (Shown ("CarsMenu"));
		Assert.Equal (40, FieldOfView (), 3);
		Do ("MenuButton 25", "wait 3");
		Assert.False (Shown ("CarConfigDialog"));
		Assert.True (Shown ("CarsMenu"));
		Assert.Equal (60, FieldOfView (), 3);
	}

	[Fact]
	public void SoundSettingsMuteTheMenuAndTheRace ()
	{
		Do ("MenuButton 4", "set MusicToggle off", "MenuButton 18", "set SFXToggle off", "MenuButton 19");
		Assert.True (Get<AudioSource> ("BgMusic").mute);
		Assert.True (Get<AudioSource> ("SFX").mute);
		Assert.False (Shown ("MusicCheck"));
		Assert.True (Shown ("SFXUncheck"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Music"));
		Assert.Equal (0, PlayerPrefs.GetInt ("SFX"));
		Do ("set MusicToggle on", "MenuButton 18", "MenuButton 6");
		Assert.False (Get<AudioSource> ("BgMusic").mute);
		Assert.False (Shown ("SettingMenu"));

		// The saved sound settings carry into the race: music plays while sound effects stay
		// muted.
		Do ("MenuButton 1", "wait 0.1");
		Assert.False (Get<AudioSource> ("Music").mute);
		Assert.True (Get<AudioSource> ("SFX").mute);
	}

	[Fact]
	public void LevelSelectionOpensTheLapDialogForAnUnlockedLevelOnly ()
	{
		Do ("MenuButton 2");
		Assert.False (Shown ("LevelSelection"));
		Do ("wait 0.6", "MenuButton 11", "wait 0.6");
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("LevelSelection"));

		// With Unlock at 1 from the first launch, only level index 0 opens the lap dialog, which
		// starts at 3 laps.
		Do ("MenuButton 2", "wait 0.6", "EnterLap 1");
		Assert.Equal ("Select Unlocked Level..!!", Get<Text> ("ErrorMessage").text);
		Assert.False (Shown ("LapDialog"));
		Do ("closeDialog InvalidSelection", "EnterLap 0");
		Assert.True (Shown ("LapDialog"));
		Assert.Equal ("3", Get<Text> ("LapText").text);
		// Six presses up from 3 would give 9, but the count stops at 8. Eight presses down would
		// give 0, but it stops at 1, so one press up then races 2 laps.
		for (int i = 0; i < 6; i++)
			Do ("lapdailognextprev 1");
		Assert.Equal ("8", Get<Text> ("LapText").text);
		for (int i = 0; i < 8; i++)
			Do ("lapdailognextprev 2");
		Assert.Equal ("1", Get<Text> ("LapText").text);
		Do ("lapdailognextprev 1", "MenuButton 27", "wait 0.1");
		Assert.Equal ("2", Get<Text> ("MaxLap").text);
		Assert.True (Shown ("Level1"));
	}

	[Fact]
	public void StartButtonRacesOneLapAtOnce ()
	{
		// The start button skips the menus: loading shows at once, and 0.1 seconds later a one-lap
		// race runs with the Player car.
		Do ("MenuButton 1");
		Assert.True (Shown ("Loading"));
		Assert.False (Shown ("Car1"));
		Do ("wait 0.1");
		Assert.Equal ("1", Get<Text> ("MaxLap").text);
		Assert.True (Shown ("Player"));

		Do ("wait 6.5");
		Win ();
		Do ("Next", "wait 0.1", "MenuButton 11", "MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15", "MenuButton 17", "MenuButton 12", "wait 0.6");
		Do ("MenuButton 1", "wait 0.1");
		Assert.Equal ("Car2", Get<RankingScript> ("Player").CarName);
	}

	[Fact]
	public void QuittingClearsIsNextSoTheNextStartShowsTheMainMenu ()
	{
		WinRace ();
		// Quit returns false and resets IsNext to 0, so loading scene 0 again shows the main menu
		// instead of level selection.
		Assert.Equal (1, PlayerPrefs.GetInt ("IsNext"));
		Assert.False (Commands.Run ("quit"));
		Assert.Equal (0, PlayerPrefs.GetInt ("IsNext"));
		Engine.Load (0);
		Do ("wait 0.1");
		Assert.True (Shown ("MainMenu"));
	}

	[Fact]
	public void CloseDialogClosesThatDialog ()
	{
		Do ("MenuButton 3", "wait 0.6", "MenuButton 7", "MenuButton 15");
		Assert.True (Shown ("InsufficientMoney"));
		Do ("closeDialog InsufficientMoney");
		Assert.False (Shown ("InsufficientMoney"));
	}

	[Fact]
	public void GarageLightsSwingBetweenTheirPositionsAndTheDishTurns ()
	{
		Transform light = Find ("Light1").transform;
		Quaternion up = Find ("Light1Up").transform.rotation, down = Find ("Light1Down").transform.rotation;
		// The == check uses the 0.999999 Dot tolerance. The later bound of 0.99999 is looser, so a
		// light that is nearly at its up pose after 13 seconds still passes.
		Assert.True (light.rotation == down);
		Do ("wait 1");
		Assert.True (light.rotation != down);
		Assert.True (Find ("Dish").transform.eulerAngles.y > 7);
		Do ("wait 12");
		Assert.True (Quaternion.Dot (light.rotation, up) > 0.99999f);
		Do ("wait 4");
		Assert.True (Quaternion.Dot (light.rotation, down) > Quaternion.Dot (light.rotation, up));
	}
}
