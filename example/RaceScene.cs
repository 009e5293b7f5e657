/*
 * Builds the race scene: one road collider, a LevelManager with twelve generated levels, a
 * GameManager wired to UI, audio and car objects, a RankDisplay and two cameras. Each object made
 * by Car leaves the scene through Engine.Asset, so it acts as a prefab: its scripts neither wake
 * nor update until it is cloned. Clone remaps only references into the copied hierarchy, so every
 * clone's wheels keep the road collider as ground. Player cars paint with Scene.CarMaterials,
 * which carries the menu's colours over; AI cars get materials of their own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.ImageEffects;
using RGSK;

/// <summary>
/// Scene 1, the race, as its scene file would hold it: twelve levels, each a looped track of waypoints
/// with its start points, finish, minimap place and one object for each tag that RankingScript reacts
/// to; GameManager with the race UI, menus, sounds and car prefabs (three player cars, five AI cars);
/// RankDisplay; the main camera and the minimap camera. The cars' wheels rest on the road.
/// </summary>
static class RaceScene
{
	/// <summary>
	/// Sixteen points on a radius of 40 lie about 2π·40/16 ≈ 15.7 units apart.
	/// </summary>
	const int Waypoints = 16;
	const float Radius = 40;
	/// <summary>
	/// Each level gets one object for each of these tags; trigger and hit commands find them by
	/// tag.
	/// </summary>
	static readonly string[] Tags = { "PowerUp", "Ride", "Jump", "Mountain", "Vibrate", "Boat", "SpeedBreaker" };

	public static void Build ()
	{
		GameObject road = Scene.Make ("Road");
		road.tag = "Road";
		// One collider that every wheel collider rests on.
		Collider ground = road.AddComponent<Collider> ();

		LevelManager levels = Scene.Add<LevelManager> ("LevelManager", null);
		levels.LevelDetail = new LevelProperty[12];
		for (int k = 0; k < levels.LevelDetail.Length; k++)
			levels.LevelDetail [k] = Level (k);

		GameManager g = Scene.Add<GameManager> ("GameManager", null);
		// MaxAICar is 4, next to five raceCars slots, five ps slots and five AI car objects.
		g.MaxAICar = 4;
		g.raceCars = new GameObject[5];
		g.carNumbers = new int[0];
		g.InstaPoint = new GameObject[0];
		g.Boost = new GameObject[0];
		g.ranks = new Sprite[0];
		g.carMat = Scene.CarMaterials;
		g.PLayerCars = new GameObject[3];
		for (int i = 0; i < g.PLayerCars.Length; i++)
			g.PLayerCars [i] = Car ("Car" + (i + 1), i + 1, false, Scene.CarMaterials [i], ground);
		string[] rivals = { "Blaze", "Viper", "Storm", "Raven", "Comet" };
		g.AICars = new GameObject[rivals.Length];
		for (int i = 0; i < g.AICars.Length; i++)
			g.AICars [i] = Car (rivals [i], i + 1, true, new Material { name = rivals [i] + "Paint" }, ground);
		g.music = Scene.Add<AudioSource> ("Music", g.gameObject);
		g.SFX = Scene.Add<AudioSource> ("SFX", g.gameObject);
		g.PowerUpSFX = Scene.Add<AudioSource> ("PowerUpSound", g.gameObject);
		g.waterSplash = Scene.Add<AudioSource> ("WaterSplash", g.gameObject);
		g.boatCollision = Scene.Add<AudioSource> ("BoatCollision", g.gameObject);
		g.speedBreaker = Scene.Add<AudioSource> ("SpeedBreakerSound", g.gameObject);

		// The race UI root also serves as GameManager's MainMenu.
		GameObject ui = g.MainMenu = Scene.Make ("RaceUI");
		g.LapText = Scene.Label ("Lap", ui, "1");
		g.MaxLapText = Scene.Label ("MaxLap", ui, "3");
		g.RankDisp = Scene.Label ("Rank", ui, "1");
		g.WrongWayImage = Scene.Add<Image> ("WrongWay", ui);
		// The wrong-way image starts hidden.
		g.WrongWayImage.enabled = false;
		g.Countdown = Scene.Label ("Countdown", ui, "");
		g.countDownImage = new Image[3];
		for (int i = 0; i < g.countDownImage.Length; i++)
			g.countDownImage [i] = Scene.Add<Image> ("CountImage" + (i + 1), ui);
		// Sprites in countdown order: three, two, one.
		g.countDownSymbol = new Sprite[] { Scene.Blank ("Three"), Scene.Blank ("Two"), Scene.Blank ("One") };
		g.pauseButton = Scene.Make ("PauseButton", ui);
		g.ControlButton = Scene.Make ("ControlButton", ui);
		g.cam = Scene.Add<RCC_UIController> ("CamButton", ui);
		g.PowerUp = Scene.Make ("PowerUpTimer", ui, false);
		Scene.Label ("Time", g.PowerUp, "00:00");
		g.PowerUp.AddComponent<Animator> ();
		NitroController nitro = Scene.Add<NitroController> ("Nitro", ui);
		nitro.Nitro = Scene.Add<Image> ("NitroGauge", nitro.gameObject);
		nitro.boost = new GameObject[0];
		g.RCC_Button = Scene.Add<RCC_MobileButtons> ("MobileButtons", ui);
		// Gas keeps the position Make copied from its parent; brake, left and right are placed
		// below.
		g.gasButton = Scene.Add<RCC_UIController> ("Gas", g.RCC_Button.gameObject);
		g.brakeButton = Scene.Add<RCC_UIController> ("Brake", g.RCC_Button.gameObject);
		g.leftButton = Scene.Add<RCC_UIController> ("Left", g.RCC_Button.gameObject);
		g.rightButton = Scene.Add<RCC_UIController> ("Right", g.RCC_Button.gameObject);
		g.steeringWheel = Scene.Add<RCC_UISteeringWheelController> ("SteeringWheel", g.RCC_Button.gameObject);
		g.brakeButton.transform.position = new Vector3 (700, 80, 0);
		g.leftButton.transform.position = new Vector3 (80, 80, 0);
		g.rightButton.transform.position = new Vector3 (200, 80, 0);

		// These menus are root objects and start inactive.
		g.pauseMenuObject = Scene.Make ("PauseMenu", null, false);
		g.ControlMenuObject = Scene.Make ("ControlMenu", null, false);
		g.GameOverMenuObject = Scene.Make ("GameOverMenu", null, false);
		g.Name = new Text[5];
		for (int i = 0; i < g.Name.Length; i++)
			g.Name [i] = Scene.Label ("Name" + (i + 1), g.GameOverMenuObject, "");
		g.LevelLabel = Scene.Make ("LevelLabel", g.GameOverMenuObject);
		g.Moneylabel = Scene.Make ("MoneyLabel", g.GameOverMenuObject);
		g.MoneyValue = Scene.Label ("MoneyValue", g.Moneylabel, "0");
		g.LoadingObject = Scene.Make ("Loading", null, false);

		RankDisplay board = Scene.Add<RankDisplay> ("RankDisplay", null);
		board.ps = new RankingScript[5];
		GameObject main = Scene.Make ("MainCamera");
		main.tag = "MainCamera";
		main.AddComponent<Camera> ();
		g.Camera = main.AddComponent<SmoothFollow> ();
		// The depth-of-field component starts switched off.
		main.AddComponent<DepthOfFieldDeprecated> ().enabled = false;
		g.MinimapCam = Scene.Make ("MinimapCamera");
		g.MinimapCam.AddComponent<Camera> ();
		g.MinimapCam.AddComponent<MinimapFollowTarget> ().followPosition = true;
	}

	/// <summary>
	/// Level k: a circle of waypoints around its own centre, driven clockwise seen from above; the
	/// grid stands behind waypoint 0, the player's start point (the fifth) last.
	/// </summary>
	static LevelProperty Level (int k)
	{
		// Levels lie 1000 units apart on x, far more than a track's 80-unit width.
		Vector3 centre = new Vector3 (1000 * k, 0, 0);
		GameObject level = Scene.Make ("Level" + (k + 1));
		level.transform.position = centre;
		LevelProperty p = new LevelProperty { Level = level, MinimapOrthoSize = 50 + 5 * k };
		// The same Track object serves as both the race path and the wrong-way path.
		p.LevelPath = p.WrongWayPath = Scene.Make ("Track", level);
		for (int i = 0; i < Waypoints; i++) {
			double a = 2 * Math.PI * i / Waypoints;
			// Waypoint1 (i = 0, a = 0) sits at centre + (0, 0, −40); Waypoint5 (i = 4, a = π/2) at
			// centre + (40, 0, 0).
			Scene.Make ("Waypoint" + (i + 1), p.WrongWayPath).transform.position = centre + new Vector3 ((float)Math.Sin (a), 0, -(float)Math.Cos (a)) * Radius;
		}
		p.CarInstaPoint = new GameObject[5];
		for (int i = 0; i < p.CarInstaPoint.Length; i++) {
			p.CarInstaPoint [i] = Scene.Make ("Start" + (i + 1), level);
			// Start1 stands at x − 3 and Start5 at x − 7, all on the z = −40 line of Waypoint1 and
			// turned 90 degrees about y, so they face +x.
			p.CarInstaPoint [i].transform.position = centre + new Vector3 (-3 - i, 0, -Radius);
			p.CarInstaPoint [i].transform.rotation = Quaternion.Euler (0, 90, 0);
		}
		p.GameOverCollider = Scene.Make ("Finish", level);
		p.GameOverCollider.tag = "finish";
		p.GameOverCollider.AddComponent<Collider> ();
		// The finish, tagged finish, shares Waypoint1's position.
		p.GameOverCollider.transform.position = centre + new Vector3 (0, 0, -Radius);
		p.MinimapCamPos = Scene.Make ("MinimapPlace", level);
		// Minimap place 100 above the centre; MinimapOrthoSize rises by 5 a level, from 50 for
		// level 1 to 105 for level 12.
		p.MinimapCamPos.transform.position = centre + new Vector3 (0, 100, 0);
		for (int i = 0; i < Tags.Length; i++) {
			GameObject thing = Scene.Make (Tags [i] + "Object", level);
			thing.tag = Tags [i];
			thing.AddComponent<Collider> ();
		}
		return p;
	}

	static GameObject Car (string name, int number, bool ai, Material paint, Collider ground)
	{
		GameObject car = Scene.Make (name);
		// AI cars are tagged AI and player cars Player.
		car.tag = ai ? "AI" : "Player";
		Scene.Add<MeshRenderer> ("Body", car).sharedMaterial = paint;
		car.AddComponent<Rigidbody> ();
		RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3> ();
		controller.FrontLeftWheelCollider = Wheel ("FrontLeftCollider", car, ground);
		controller.FrontRightWheelCollider = Wheel ("FrontRightCollider", car, ground);
		controller.RearLeftWheelCollider = Wheel ("RearLeftCollider", car, ground);
		controller.RearRightWheelCollider = Wheel ("RearRightCollider", car, ground);
		controller.NOSSound = Scene.Add<AudioSource> ("NOS", car);
		RankingScript r = car.AddComponent<RankingScript> ();
		r.CarName = name;
		r.CarNumber = number;
		r.AICar = ai;
		r.Boost = new GameObject[] { Scene.Make ("BoostLeft", car), Scene.Make ("BoostRight", car) };
		r.FrontLeftWheelWater = Scene.Make ("SplashFrontLeft", car);
		r.FrontRightWheelWater = Scene.Make ("SplashFrontRight", car);
		r.RearLeftWheelWater = Scene.Make ("SplashRearLeft", car);
		r.RearRightWheelWater = Scene.Make ("SplashRearRight", car);
		// AI cars carry a lap label; player cars get the plate wheels that the menu cars have, and
		// the returned array is not kept.
		if (ai)
			r.Lap = Scene.Label ("LapLabel", car, "1");
		else
			Scene.Wheels (car);
		// Called last, once every child exists, because Asset takes out only the children present
		// at the call.
		Engine.Asset (car);
		return car;
	}

	static RCC_WheelCollider Wheel (string name, GameObject car, Collider ground)
	{
		GameObject wheel = Scene.Make (name, car);
		// Grounded from the start, so isGrounded is true before any ground command.
		wheel.AddComponent<WheelCollider> ().ground = ground;
		return wheel.AddComponent<RCC_WheelCollider> ();
	}
}
