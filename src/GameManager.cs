/*
 * Runs a single race scene. Awake publishes the instance through GMInstance. Start reads the saved
 * "Level" index, pulls that level's spawn points, waypoints, finish collider and minimap framing
 * from LevelManager, picks mobile or keyboard controls, spawns the player and four AI cars,
 * applies the audio mute settings and starts the countdown. CountDown holds every car kinematic
 * for six seconds of scaled time and then sets StartGame. UI buttons call ControlMenu and
 * PauseMenu with an integer code, and each branch sets Time.timeScale. GameOver turns the player's
 * rank into money and an unlock stored in PlayerPrefs, while Update runs the power-up timer and
 * polls the camera button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager : MonoBehaviour {

	public static GameManager GMInstance;

	public RCC_UIController gasButton;
	public RCC_UIController brakeButton;
	public RCC_UIController leftButton;
	public RCC_UIController rightButton;

	public RCC_UISteeringWheelController steeringWheel;



	/// <summary>
	/// Brake button position captured in Start. ControlMenu cases 3 and 4 move the brake back here
	/// after case 2 has moved it onto the left button's spot.
	/// </summary>
	[HideInInspector] public	Vector3 orgBrakeButtonPos;

	public Text[] Name;

	/// <summary>
	/// Next free slot in Name for StoreName; GameOver overwrites it with the player's rank.
	/// </summary>
	[HideInInspector] public	int currentIndicator;

	public GameObject pauseMenuObject;

	public GameObject LoadingObject;

	public GameObject ControlMenuObject;

	public GameObject GameOverMenuObject;

	public GameObject MainMenu;

	public Text Countdown;

	/// <summary>
	/// Slot 0 holds the player and slots 1 to 4 hold the AI cars, so the array needs at least five
	/// entries.
	/// </summary>
	public GameObject[] raceCars;

	public GameObject[] Boost;

	public GameObject player;

	public Sprite[] ranks;

	public RCC_UIController cam;

	public UnityStandardAssets.Utility.SmoothFollow Camera;

	public Image[] countDownImage;

	public Sprite[] countDownSymbol;

	public AudioSource music;

	public AudioSource SFX;

	public AudioSource PowerUpSFX;

	public AudioSource waterSplash;

	public AudioSource boatCollision;

	public AudioSource speedBreaker;

	public GameObject[] PLayerCars;

	public GameObject[] AICars;

	/// <summary>
	/// Start replaces this with the current level's spawn points. Index 4 is the player's and
	/// indices 0 to 3 are the AI cars', so at least five are needed.
	/// </summary>
	public GameObject[] InstaPoint;

	public GameObject WaypointContainer;

	public Text RankDisp;

	public GameObject GameOverCollider;

	public Text LapText;

	public Text MaxLapText;

	public Image WrongWayImage;

	public Material[] carMat;

	public GameObject LevelLabel;

	public GameObject Moneylabel;

	
	public Text MoneyValue;
	public GameObject pauseButton;
	public GameObject ControlButton;
	
	
	public RCC_MobileButtons RCC_Button;
	public bool gameover = false;
	
	public int MaxAICar;
	public bool StartGame = false;


	
	public GameObject MinimapCam;
	public GameObject PowerUp;
	public bool PowerOn = false;
	public bool isPower = false;
	/// <summary>
	/// Written to PlayerPrefs "IsNext": Next stores 1, while the pause menu's return option and
	/// quitting store 0.
	/// </summary>
	public int IsNext = 0;
	
	[Header("====Timer Object====")]
	
	public float TimeLeft;
	public int displaySeconds;
	public int displayMinutes;
	public int displayTSeconds;
	public int displayTMinutes;
	int roundedTimer;
	int roundedTotal;

	/// <summary>
	/// Start sizes this to MaxAICar + 1, and InstantiateCars writes indices 0 to 4, so MaxAICar
	/// must be at least 4.
	/// </summary>
	public int[] carNumbers;
	/// <summary>
	/// Set by random and read by InstantiateCars immediately after StartCoroutine returns.
	/// </summary>
	int aiCarIndex;
	public bool present = false;


    /// <summary>
    /// Freezes all cars, then at 1.5 s intervals swaps the sprites of images 0, 2 and 1 in that
    /// order. After a final 1.5 s it hides all three and releases the cars. WaitForSeconds uses
    /// scaled time, so pausing with timeScale 0 also holds the countdown.
    /// </summary>
    IEnumerator CountDown()
    {
        for (int i = 0; i < raceCars.Length; i++)
        {
            raceCars[i].GetComponent<Rigidbody>().isKinematic= true;

        }
        yield return new WaitForSeconds(1.5f);

        countDownImage[0].sprite = countDownSymbol[0];

        yield return new WaitForSeconds(1.5f);
        countDownImage[2].sprite = countDownSymbol[1];
        yield return new WaitForSeconds(1.5f);
        countDownImage[1].sprite = countDownSymbol[2];

        yield return new WaitForSeconds(1.5f);
        countDownImage[1].enabled = false;
        countDownImage[0].enabled = false;
        countDownImage[2].enabled = false;
        for (int i = 0; i < raceCars.Length; i++)
        {
            raceCars[i].GetComponent<Rigidbody>().isKinematic = false;

        }
        StartGame = true;

        
        
    }

    void Awake()
    {

        GMInstance = this;
		// Keeps the screen from dimming during a race when there is no touch input.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;



    }
    public void InstantiateCars()
    {
		// Index into PLayerCars; a missing key reads as 0, which selects the first prefab.
		int CarValue = PlayerPrefs.GetInt ("Car");

		player = (GameObject)Instantiate (PLayerCars[CarValue], InstaPoint [4].transform.position, InstaPoint [4].transform.rotation);
		player.name = "Player";
		// Slot 0 of carNumbers holds the player's car number, so the AI picker can compare against
		// it.
		carNumbers [0] = player.GetComponent<RankingScript> ().CarNumber;

		player.GetComponent<RankingScript> ().waypointContainer = WaypointContainer;
		player.GetComponent<RankingScript> ().WrongWay = WrongWayImage;
		player.GetComponent<RankingScript> ().Lap = LapText;
		player.GetComponent<RankingScript> ().MaxLap = MaxLapText;
		player.GetComponent<RankingScript> ().GameOverCollider = GameOverCollider;
		player.GetComponent<RankingScript> ().RankDisp = RankDisp;
		player.GetComponent<RankingScript> ().GetWaypoints ();
		// RankDisplay.RD.ps is filled in the same order as raceCars, with the player at 0.
		RankDisplay.RD.ps [0] = player.GetComponent<RankingScript> ();
		// Hands the player's car controller to the mobile buttons so their input drives this car.
		RCC_MobileButtons.RMBInstance.carControllers = player.GetComponent<RCC_CarControllerV3> ();
		raceCars [0] = player;

		for (int i = 0; i < 4; i++)
		{
			// random runs synchronously up to its first yield, so aiCarIndex is already chosen when the
			// next line reads it.
			StartCoroutine(random(i+1));
			raceCars[i+1] = (GameObject)Instantiate(AICars[aiCarIndex], InstaPoint [i].transform.position, InstaPoint [i].transform.rotation);
			raceCars [i + 1].name = raceCars [i + 1].GetComponent<RankingScript> ().CarName;
			raceCars[i+1].GetComponent<RankingScript>().waypointContainer = WaypointContainer;
			raceCars[i+1].GetComponent<RankingScript>().GameOverCollider =GameOverCollider;
			raceCars[i+1].GetComponent<RankingScript>().GetWaypoints();
			RankDisplay.RD.ps[i+1] = raceCars[i+1].GetComponent<RankingScript>();

		}
		Camera.target = player.transform;
    }

	/// <summary>
	/// Picks an AI prefab index into aiCarIndex and rejects it if carNumbers[0..i-1] already holds
	/// aiCarIndex+1, retrying by recursion until a free one turns up.
	/// </summary>
	IEnumerator random(int i)
	{
		present = false;

	   // The int overload of Random.Range excludes the upper bound, so aiCarIndex stays within AICars.
	   aiCarIndex = UnityEngine.Random.Range (0, AICars.Length);




		for(int j=0;j<i;j++)
		{
			// Compares against aiCarIndex+1, which matches only if each AI prefab's CarNumber equals its
			// array index plus one.
			if (carNumbers [j] == aiCarIndex+1) 
			{
				present = true;
				break;
			}


		}



		if (present) {
			
			// The recursive call also runs synchronously, so aiCarIndex holds the accepted value once
			// this call returns.
			StartCoroutine (random (i));
			
		} else 
		{
			// Records the chosen prefab's CarNumber so that calls with a larger i reject it.
			carNumbers[i]=AICars [aiCarIndex].GetComponent<RankingScript> ().CarNumber;
			present = false;
		}

	   yield return new WaitForSeconds (0f);
	}
	void setCarmatColor()
	{
		// The stored color array must hold at least carMat.Length colors, and carMat entry i takes
		// color i. Setting a material asset's color affects every renderer that shares it.
		Color[] col = PlayerPrefsX.GetColorArray ("CarColor");
		for (int i = 0; i < carMat.Length; i++) {
			carMat [i].color = col [i];
		}
	}
    void Start()
    {

	
		// One slot for the player plus one for each AI car.
		carNumbers = new int[MaxAICar + 1];

		// Handheld devices get mobile controls and toolbar index 1, and every other device gets
		// keyboard controls and index 0. ChangeButton then applies the choice.
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			RCC_Settings.Instance.toolbarSelectedIndex = 1  ;
			RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;

		}
		else
		{
			RCC_Settings.Instance.toolbarSelectedIndex = 0;
			RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;

		}
		RCC_MobileButtons.RMBInstance.ChangeButton ();

	

		LevelLabel.SetActive(false);
		Moneylabel.SetActive (false);

		// Each lookup re-reads "Level", which must be a valid index into LevelDetail. It is the
		// same index LevelManager used to enable the level geometry.
		GameOverCollider = LevelManager.LMinstance.LevelDetail [PlayerPrefs.GetInt ("Level")].GameOverCollider;

		WaypointContainer = LevelManager.LMinstance.LevelDetail [PlayerPrefs.GetInt ("Level")].WrongWayPath;


		MinimapCam.transform.position = LevelManager.LMinstance.LevelDetail [PlayerPrefs.GetInt ("Level")].MinimapCamPos.transform.position;
		MinimapCam.GetComponent<Camera> ().orthographicSize = LevelManager.LMinstance.LevelDetail [PlayerPrefs.GetInt ("Level")].MinimapOrthoSize;

		InstaPoint = LevelManager.LMinstance.LevelDetail [PlayerPrefs.GetInt ("Level")].CarInstaPoint;
		
		

        
        // Must run after InstaPoint, WaypointContainer and GameOverCollider are replaced, because
        // it hands them to the cars.
        InstantiateCars();

        // Only a stored 1 unmutes; a missing key reads as 0 and mutes.
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            SFX.mute = false;
        }
        else
        {
            SFX.mute = true;
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            music.mute = false;
        }
        else
        {
            music.mute = true;
        }
		// Started after InstantiateCars so that raceCars is already filled when the coroutine
		// freezes the cars.
		StartCoroutine(CountDown());

		orgBrakeButtonPos = brakeButton.transform.position;
		setCarmatColor ();
    }

	/// <summary>
	/// Case 1 opens the control menu and pauses. Case 2 selects accelerometer steering, 3 the
	/// on-screen left and right buttons, and 4 the steering wheel; each of these closes the menu
	/// and resumes play. Any other value does nothing.
	/// </summary>
	public void ControlMenu(int i)
	{
		switch (i)
		{
		case 1:
			MainMenu.SetActive (false);
			pauseButton.SetActive (false);
			ControlMenuObject.SetActive(true);
			Time.timeScale = 0f;
			break;
		case 2:
                    pauseButton.SetActive(true);
			MainMenu.SetActive (true);
			RCC_Settings.Instance.useAccelerometerForSteering = true;

			RCC_Settings.Instance.useSteeringWheelForSteering = false;


			// With the left button hidden, the brake button takes over its place on screen.
			brakeButton.transform.position = leftButton.transform.position;
			if (steeringWheel.gameObject.activeInHierarchy)
				steeringWheel.gameObject.SetActive (false);
			if (leftButton.gameObject.activeInHierarchy)
				leftButton.gameObject.SetActive (false);
			if (rightButton.gameObject.activeInHierarchy)
				rightButton.gameObject.SetActive (false);

			ControlMenuObject.SetActive (false);




			Time.timeScale = 1f;
			break;
		case 3:
			MainMenu.SetActive (true);
			pauseButton.SetActive (true);


			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;



			if(steeringWheel && steeringWheel.gameObject.activeInHierarchy)
				steeringWheel.gameObject.SetActive (false);
			// The brake is moved back only when the left button was hidden, which is the layout
			// case 2 leaves.
			if (!leftButton.gameObject.activeInHierarchy) {
				brakeButton.transform.position = orgBrakeButtonPos;
				leftButton.gameObject.SetActive (true);
			}
			if (!rightButton.gameObject.activeInHierarchy)
				rightButton.gameObject.SetActive (true);
                    



			ControlMenuObject.SetActive(false);
                   
                   
			Time.timeScale = 1f;
			break;
		case 4:
			
			MainMenu.SetActive (true);
                    pauseButton.SetActive(true);

			RCC_Settings.Instance.useAccelerometerForSteering = false;


			RCC_Settings.Instance.useSteeringWheelForSteering = true;
			// The brake is moved back only when the wheel was hidden, so repeating case 4 leaves
			// its position alone.
			if (!steeringWheel.gameObject.activeInHierarchy) { 
				steeringWheel.gameObject.SetActive (true);
				brakeButton.transform.position = orgBrakeButtonPos;
			}
			if (leftButton.gameObject.activeInHierarchy)
				leftButton.gameObject.SetActive (false);
			if (rightButton.gameObject.activeInHierarchy)
				rightButton.gameObject.SetActive (false);


			ControlMenuObject.SetActive(false);
			Time.timeScale = 1f;
                    
			break;	
		}
            
		
	}
	/// <summary>
	/// Case 1 pauses, 2 resumes, 3 reloads the current scene, and 4 returns to scene 0 with IsNext
	/// cleared. The loading branches reset timeScale to 1 because that value carries over into the
	/// next scene.
	/// </summary>
	public void PauseMenu(int i)
	{
		

		switch (i)
		{
		case 1:
                    ControlButton.SetActive(false);
			MainMenu.SetActive (false);
			pauseMenuObject.SetActive (true);
			Time.timeScale = 0f;
                    
			break;
		case 2:
                    ControlButton.SetActive(true);
			MainMenu.SetActive (true);
			pauseMenuObject.SetActive(false);
			Time.timeScale = 1f;
			break;
		case 3:
                    ControlButton.SetActive(true);
			MainMenu.SetActive (true);
			pauseMenuObject.SetActive(false);
			LoadingObject.SetActive (true);
			Application.LoadLevelAsync(Application.loadedLevel);
			Time.timeScale = 1f;
			break;
		case 4:
			IsNext = 0;
			PlayerPrefs.SetInt ("IsNext", IsNext);
			LoadingObject.SetActive (true);
			pauseMenuObject.SetActive(false);
			GameOverMenuObject.SetActive (false);
			Application.LoadLevelAsync(0);
			Time.timeScale = 1f;
			break;
		}
	}
	/// <summary>
	/// Fills Name in call order; calls made after the last slot is filled are ignored.
	/// </summary>
	public void StoreName(string name)
	{
		if (currentIndicator != Name.Length)
		{
			Name[currentIndicator].text = name;
			currentIndicator++;
		}
	}

	/// <summary>
	/// currentrank is treated as zero-based. Rank 0 pays 3000 and may unlock a level, rank 1 pays
	/// 2000, rank 2 pays 1000, and any other rank pays nothing.
	/// </summary>
	public void GameOver()
	{


		currentIndicator = player.GetComponent<RankingScript> ().currentrank;


		switch (currentIndicator+1) 
		{
		case 1:
			LevelLabel.SetActive (true);
			Moneylabel.SetActive (true);
			int money = PlayerPrefs.GetInt ("Money");
			money += 3000;
			int unlock = PlayerPrefs.GetInt ("Unlock");

			// Unlocks the next level only when the finished level is the newest unlocked one and
			// the cap of 12 is not reached. For example, Level 2 with Unlock 3 becomes Unlock 4,
			// while replaying Level 1 leaves Unlock at 3.
			if ((unlock != 12)&&((PlayerPrefs.GetInt ("Level") + 1) == unlock)) {
				unlock++;
				PlayerPrefs.SetInt ("Unlock", unlock);
			}

			MoneyValue.text = "3000";
			PlayerPrefs.SetInt ("Money", money);
			
			break;
		case 2:
			Moneylabel.SetActive (true);
			int money1 = PlayerPrefs.GetInt ("Money");
			money1 += 2000;

			MoneyValue.text = "2000";
			PlayerPrefs.SetInt ("Money", money1);
			break;
		case 3:
			Moneylabel.SetActive (true);
			int money2 = PlayerPrefs.GetInt ("Money");
			money2 += 1000;

			MoneyValue.text = "1000";
			PlayerPrefs.SetInt ("Money", money2);
			break;
		
		}


		MainMenu.SetActive (false);
		// Copies names from RankDisplay.RD.ps in that array's current order, so ps must have at
		// least as many entries as Name.
		for (int i = 0; i < Name.Length; i++) {
			

			Name [i].text = RankDisplay.RD.ps [i].gameObject.name;
		}

		



		GameOverMenuObject.SetActive(true);
	}
	/// <summary>
	/// Sets the IsNext flag to 1 for scene 0 and resets timeScale before loading it.
	/// </summary>
	public void Next()
	{
		IsNext = 1;
		PlayerPrefs.SetInt ("IsNext", IsNext);
		Time.timeScale = 1f;
		Application.LoadLevelAsync(0);
	}

    // Update is called once per frame
    void Update () {
		if (GMInstance.isPower) {
		
			// For example, TimeLeft 61.3 rounds up to 62 and shows as 01:02. The text is built
			// from the value before this frame's decrement.
			roundedTotal = Mathf.CeilToInt(TimeLeft);
			roundedTimer = Mathf.CeilToInt(TimeLeft);
			displayTSeconds = roundedTotal % 60;
			displayTMinutes = roundedTotal / 60;
			displaySeconds = roundedTimer % 60;
			displayMinutes = roundedTimer / 60;
			TimeLeft -= Time.deltaTime;


			string textContent = string.Format("{0:00}:{1:00}",displayMinutes,displaySeconds);

			PowerUp.transform.GetChild(0).GetComponent<Text>().text = textContent;
			// Clamping to 0 makes the next check true on the frame the time runs out, which ends
			// the power-up and hides its panel.
			if (TimeLeft < 0)
			{
				TimeLeft = 0;
                
                
			}
			if (TimeLeft == 0)
			{
				
				isPower = false;
				PowerOn = false;


			}

			if (!isPower) {
				PowerUp.SetActive (false);
			}
		}

		CamButton ();

    }

	public void ResetCar()
	{
		player.GetComponent<RankingScript> ().Spawn ();
	}

	/// <summary>
	/// Turns on the look-back camera while the cam button's input exceeds 0.1. Without a cam button
	/// nothing changes.
	/// </summary>
	public void CamButton()
	{
		if (cam) {
			if (cam.input > 0.1f) {
				Camera.back = true;
			} else {
				Camera.back = false;
			}
		}
	}


	/// <summary>
	/// Clears IsNext so that a later launch does not start with the Next flag set.
	/// </summary>
	void OnApplicationQuit()
	{
		IsNext = 0;
		PlayerPrefs.SetInt ("IsNext", IsNext);
	}
}
