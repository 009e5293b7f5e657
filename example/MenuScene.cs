/*
 * Builds the menu scene in code and wires it into the fields of one MainMenuManager and a separate
 * GarageController. Build runs while Engine is building, so no Awake fires until every object
 * exists and every field is set. Load then wakes the active ones. The cars and pickers use
 * Scene.CarMaterials themselves, not copies, so a colour chosen here changes the same materials
 * that RaceScene gives the player cars. Objects made with active false take no part in frames
 * until something activates them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the main menu, as its scene file would hold it: MainMenuManager with its menus, dialogs and
/// inspector data, the three cars (car 0 free, the others priced; all hidden until the menu shows the
/// chosen one), the colour pickers (each paints its car's material), the touch pad, the menu camera
/// and the garage.
/// </summary>
static class MenuScene
{
	public static void Build ()
	{
		MainMenuManager m = Scene.Add<MainMenuManager> ("MainMenuManager", null);
		m.SFX = Scene.Add<AudioSource> ("SFX", m.gameObject);
		m.BgMusic = Scene.Add<AudioSource> ("BgMusic", m.gameObject);
		m.Camera = Scene.Make ("MenuCamera");
		// The stub's Camera.main finds its camera by this tag.
		m.Camera.tag = "MainCamera";
		m.Camera.transform.position = new Vector3 (0, 2, -8);
		m.Camera.AddComponent<Camera> ().fieldOfView = 60;
		// Its Player field is left unset here, so the camera turns to nothing until a script sets
		// it.
		m.Cam = m.Camera.AddComponent<RotateAroundC> ();

		string[] names = { "Falcon", "Cobra", "Titan" };
		// One row per car: speed, torque, gear and handling; row 1 gives Cobra Speed 60 and
		// Handling 65.
		int[,] stats = { { 40, 30, 50, 60 }, { 60, 55, 70, 65 }, { 85, 80, 90, 75 } };
		m.cars = new GameObject[3];
		for (int i = 0; i < m.cars.Length; i++) {
			// Cars are root objects and start inactive.
			m.cars [i] = Scene.Make ("Car" + (i + 1), null, false);
			// The shared material itself is assigned, so a repaint shows on this body and in the
			// race.
			Scene.Add<MeshRenderer> ("Body", m.cars [i]).sharedMaterial = Scene.CarMaterials [i];
			CarsProperty car = m.cars [i].AddComponent<CarsProperty> ();
			car.Speed = stats [i, 0];
			car.Torque = stats [i, 1];
			car.Gear = stats [i, 2];
			car.Handling = stats [i, 3];
			car.Carname = names [i];
			car.CarNumber = i + 1;
			car.wheels = Scene.Wheels (m.cars [i]);
		}
		m.carMaterial = Scene.CarMaterials;
		// These colour arrays are given empty rather than left null.
		m.carColor = new Color[0];
		m.savOriginal = new Color[0];
		// Prices by car index, matching cars [i]; car 0 costs nothing.
		m.CarpriceArray = new int[] { 0, 3000, 6000 };
		m.purchaseCarArray = new int[3];
		// Twelve prices, one for each wheel style made below; style 1 is free.
		m.Wheelprice = new int[] { 0, 1000, 1000, 1500, 1500, 2000, 2000, 2500, 2500, 3000, 3000, 3000 };

		GameObject canvas = Scene.Make ("Canvas");
		m.MainMenuObject = Scene.Make ("MainMenu", canvas, false);
		// The same label becomes MoneyText [0] below.
		Text money = Scene.Label ("Money", m.MainMenuObject, "0");
		m.settingMenuObject = Scene.Make ("SettingMenu", canvas, false);
		m.BgmusicToggle = Scene.Add<Toggle> ("MusicToggle", m.settingMenuObject);
		m.musicCheck = Scene.Make ("MusicCheck", m.settingMenuObject);
		// The checked mark starts shown and the unchecked mark hidden, for music and SFX alike.
		m.musicUncheck = Scene.Make ("MusicUncheck", m.settingMenuObject, false);
		m.SFXToggle = Scene.Add<Toggle> ("SFXToggle", m.settingMenuObject);
		m.sfxCheck = Scene.Make ("SFXCheck", m.settingMenuObject);
		m.sfxUncheck = Scene.Make ("SFXUncheck", m.settingMenuObject, false);
		m.loadingObject = Scene.Make ("Loading", canvas, false);

		m.levelSelectionObject = Scene.Make ("LevelSelection", canvas, false);
		m.LevelLock = new GameObject[12];
		for (int k = 0; k < m.LevelLock.Length; k++)
			m.LevelLock [k] = Scene.Make ("LevelLock" + (k + 1), Scene.Make ("Level" + (k + 1), m.levelSelectionObject));
		m.LapDialog = Scene.Make ("LapDialog", canvas, false);
		m.LapText = Scene.Label ("LapText", m.LapDialog, "3");
		m.lap = Scene.Add<InputField> ("LapInput", m.LapDialog);

		m.CarsMenuObject = Scene.Make ("CarsMenu", canvas, false);
		m.MoneyText = new Text[] { money, Scene.Label ("CarMoney", m.CarsMenuObject, "0") };
		m.carPriceText = Scene.Label ("CarPrice", m.CarsMenuObject, "0");
		m.CarLockImage = Scene.Add<Image> ("CarLock", m.CarsMenuObject);
		m.CarNextButton = Scene.Add<Button> ("CarNext", m.CarsMenuObject);
		m.CarPrevButton = Scene.Add<Button> ("CarPrev", m.CarsMenuObject);
		m.CarConfigMenu = Scene.Make ("CarConfigMenu", canvas, false);
		m.CarConfigDone = Scene.Make ("CarConfigDone", canvas, false);
		m.CarConfigDialog = Scene.Make ("CarConfigDialog", canvas, false);
		m.speedSlider = Scene.Add<Slider> ("SpeedSlider", m.CarConfigDialog);
		m.torqueSlider = Scene.Add<Slider> ("TorqueSlider", m.CarConfigDialog);
		m.GearSlider = Scene.Add<Slider> ("GearSlider", m.CarConfigDialog);
		m.HandlingSlider = Scene.Add<Slider> ("HandlingSlider", m.CarConfigDialog);

		m.ColorPickerMenu = Scene.Make ("ColorPickerMenu", canvas, false);
		m.ColorDoneButton = Scene.Make ("ColorDone", m.ColorPickerMenu, false);
		m.ColorPicker = Scene.Make ("ColorPicker", m.ColorPickerMenu);
		// The picker area starts at zero scale.
		m.ColorPicker.transform.localScale = Vector3.zero;
		m.pickerObject = new GameObject[3];
		for (int i = 0; i < m.pickerObject.Length; i++) {
			ColorPicker picker = Scene.Add<ColorPicker> ("Picker" + (i + 1), m.ColorPicker, false);
			// Set before the handler is attached, so building fires no change.
			picker.CurrentColor = Scene.CarMaterials [i].color;
			Material paint = Scene.CarMaterials [i];
			// The lambda captures the per-iteration local paint; capturing the loop variable i
			// would leave every handler reading the final value, 3.
			picker.onValueChanged += c => paint.color = c;
			m.pickerObject [i] = picker.gameObject;
		}

		m.WheelSelectMenu = Scene.Make ("WheelSelectMenu", canvas, false);
		m.WheelDoneButton = Scene.Make ("WheelDone", m.WheelSelectMenu, false);
		m.WheelScrollObject = Scene.Make ("WheelScroll", m.WheelSelectMenu, false);
		m.WheelLock = new Image[12];
		m.WheelPriceText = new Text[12];
		for (int k = 0; k < m.WheelLock.Length; k++) {
			GameObject style = Scene.Make ("Style" + (k + 1), m.WheelScrollObject);
			// k != 0 makes the first wheel lock inactive and the other eleven active.
			m.WheelLock [k] = Scene.Add<Image> ("WheelLock" + (k + 1), style, k != 0);
			m.WheelPriceText [k] = Scene.Label ("WheelPrice" + (k + 1), style, "");
		}

		m.showPurchaseDialog = Scene.Make ("PurchaseDialog", canvas, false);
		m.invalidSelectionObject = Scene.Make ("InvalidSelection", canvas, false);
		m.ErrorMessage = Scene.Label ("ErrorMessage", m.invalidSelectionObject, "");
		m.InsufficientMoneyDialog = Scene.Make ("InsufficientMoney", canvas, false);
		m.Touchpad = Scene.Make ("Touchpad", canvas);
		m.Touchpad.AddComponent<ETCTouchPad> ();

		GarageController garage = Scene.Add<GarageController> ("Garage", null);
		// Up and Down positions are mirrored turns of 25 degrees about z.
		garage.lightOnePos = new GameObject[] { Turn ("Light1Up", garage, 25), Turn ("Light1Down", garage, -25) };
		garage.lightTwoPos = new GameObject[] { Turn ("Light2Up", garage, -25), Turn ("Light2Down", garage, 25) };
		garage.lights = new GameObject[] { Turn ("Light1", garage, -25), Turn ("Light2", garage, 25) };
		garage.Dish = Scene.Make ("Dish", garage.gameObject);
	}

	/// <summary>
	/// Make already places the child at the garage's position, so only a world rotation about z is
	/// set here.
	/// </summary>
	static GameObject Turn (string name, GarageController garage, float degrees)
	{
		GameObject go = Scene.Make (name, garage.gameObject);
		go.transform.rotation = Quaternion.Euler (0, 0, degrees);
		return go;
	}
}
