/*
 * Runs the main menu of a racing game: car browsing and purchase, wheel and colour customisation,
 * lap and level choice, and sound settings, all stored through PlayerPrefs and the PlayerPrefsX
 * array helpers. UI buttons call MenuButton with a case number. It shows and hides panels, starts
 * the camera and picker eases, or hands off to NextPrev, PurchaseButton, purchaseConfirmButton and
 * playButton. Start runs FirstLaunch only while its flag is unset, to seed the saved keys, and
 * then LoadGameSetting reads them back into fields, materials, toggles and lock images. currentCar
 * is the shared index into cars, CarpriceArray, purchaseCarArray and pickerObject. LevelButton and
 * the start button save state and then load scene 1 asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenuManager : MonoBehaviour {

	[Header("===Menu Parent Object===")]
	public GameObject settingMenuObject;
	public GameObject loadingObject;
	public GameObject levelSelectionObject;
	public GameObject CarsMenuObject;
	public GameObject MainMenuObject;
	public GameObject showPurchaseDialog;
	public GameObject invalidSelectionObject;
	public GameObject InsufficientMoneyDialog;
	public GameObject ColorPickerMenu;
	public GameObject CarConfigMenu;
	public GameObject WheelSelectMenu;
	[Header("===sound controller===")]
	public AudioSource SFX;
	public AudioSource BgMusic;
	[Header("===Cars Model===")]
	public GameObject[] cars ;
	[Header("===Int variable===")]
	public int currentCar;
	public int currentLevel;
	public int Money;
	public int[] CarpriceArray;
	/// <summary>
	/// A 1 marks an owned car. It is saved under "PurhcaseCar", and only car 0 is owned after the
	/// first launch.
	/// </summary>
	public int[] purchaseCarArray;
	/// <summary>
	/// Indexed by wheel style id and paired by position with WheelPriceText.
	/// </summary>
	public int[] Wheelprice;
	[Header("===Text Variables===")]
	public Text carPriceText;
	public Text[] MoneyText;
	public Text[] WheelPriceText;
	[Header("===Bool===")]
	public bool carornot = true;
	[Header("===InputField===")]
	public InputField lap;
	/// <summary>
	/// lapdailognextprev keeps it within 1 to 8.
	/// </summary>
	public int currentlap = 3;
	[Header("===Slider===")]
	public Slider speedSlider;
	public Slider torqueSlider;
	public Slider GearSlider;
	public Slider HandlingSlider;
	[Header("===Button===")]
	public Button CarNextButton;
	public Button CarPrevButton;
	[Header("===Image===")]
	public Image CarLockImage;
	/// <summary>
	/// A hidden lock image means the current car owns that wheel style, and plates checks this
	/// before it applies the style.
	/// </summary>
	public Image[] WheelLock;
	[Header("===Materials===")]
	public Material[] carMaterial;
	[Header("===Color===")]
	public Color[] carColor;
	[Header("===Color===")]
	public Color[] savOriginal;
	[Header("===GameObject===")]
	public GameObject Camera;
	/// <summary>
	/// One colour picker per car, indexed like cars. saveColor reads CurrentColor from each
	/// position.
	/// </summary>
	public GameObject[] pickerObject;
	public GameObject ColorPicker;
	public GameObject Touchpad;
	[Header("===Toggle===")]
	public Toggle SFXToggle;
	public Toggle BgmusicToggle;
	public GameObject WheelScrollObject;
	public GameObject ColorDoneButton;
	public GameObject WheelDoneButton;
	public GameObject CarConfigDialog;
	public GameObject CarConfigDone;
	public GameObject sfxCheck;
	public GameObject musicCheck;
	public GameObject musicUncheck;
	public GameObject sfxUncheck;
	public bool Testing;
	/// <summary>
	/// The level chosen in EnterLap, which MenuButton case 27 starts.
	/// </summary>
	public int LevelNo;
	public RotateAroundC Cam;
	/// <summary>
	/// The last style shown by wheelpreview, which the wheel done and back buttons pass to
	/// purchaseCode.
	/// </summary>
	public int purchaseWheelId;
	/// <summary>
	/// Owned wheel ids joined by commas, for example "0,3,5", saved under "WheelPurchase".
	/// </summary>
	public string WheelPurchase;
	/// <summary>
	/// A saved value of 1 makes LoadGameSetting open level selection instead of the main menu.
	/// </summary>
	public int IsNext;
	/// <summary>
	/// The number of unlocked levels. The first UnlockedLevel entries of LevelLock are hidden.
	/// </summary>
	public int UnlockedLevel;
	public Text ErrorMessage;
	public GameObject LapDialog;
	public Text LapText;
	public GameObject[] LevelLock;




	/// <summary>
	/// Applies wheel style i to every wheel of the current car, but only when that style's lock
	/// image is hidden. Otherwise it shows the invalid-selection dialog.
	/// </summary>
	public void plates(int i)
	{
		if (!WheelLock [i].gameObject.activeSelf) {
			for (int k = 0; k < cars [currentCar].GetComponent<CarsProperty> ().wheels.Length; k++) {
				cars [currentCar].GetComponent<CarsProperty> ().wheels [k].GetComponent<CarWheelPlateScript> ().Enableselected (i);
				// wheelStyle is what MenuButton case 12 later reads back from wheel 0 to save the
				// car's style.
				cars [currentCar].GetComponent<CarsProperty> ().wheels [k].GetComponent<CarWheelPlateScript> ().wheelStyle = i;
			}
		} else
			invalidSelectionObject.SetActive(true);
	}

	/// <summary>
	/// Called when leaving the wheel menu with the previewed style. It returns to the car menu only
	/// if style i is in the saved list. Otherwise it opens the purchase dialog, whose confirm then
	/// takes the wheel branch of purchaseConfirmButton because carornot is false.
	/// </summary>
	public void purchaseCode(int i)
	{
		carornot = false;
		WheelPurchase = PlayerPrefs.GetString ("WheelPurchase");
		// Looks for the whole id in the comma-joined list, so "1" does not match a saved "10".
		if (("," + WheelPurchase + ",").Contains ("," + i + ",")) {
			WheelSelectMenu.SetActive (false);
			WheelDoneButton.SetActive (false);
			Touchpad.SetActive (true);
			CarsMenuObject.SetActive (true);
			WheelScrollObject.SetActive (false);
		} else {
			showPurchaseDialog.SetActive (true);
		}
	}

	/// <summary>
	/// Shows style i on every wheel of the current car without checking ownership, remembers it as
	/// purchaseWheelId, and saves it as "WheelNo".
	/// </summary>
	public void wheelpreview(int i)
	{
		for (int k = 0; k < cars [currentCar].GetComponent<CarsProperty> ().wheels.Length; k++) {
			cars [currentCar].GetComponent<CarsProperty> ().wheels [k].GetComponent<CarWheelPlateScript> ().Enableselected (i);
			cars [currentCar].GetComponent<CarsProperty> ().wheels [k].GetComponent<CarWheelPlateScript> ().wheelStyle = i;
			purchaseWheelId = i;
			PlayerPrefs.SetInt ("WheelNo", cars [currentCar].GetComponent<CarsProperty> ().wheels [k].GetComponent<CarWheelPlateScript> ().wheelStyle);
		}
	}


	/// <summary>
	/// Opens the next panel half a second after the caller has hidden the previous one. Cases 1 and
	/// 5 open level selection, and cases 3 and 4 open the main menu. Case 2 also points the
	/// touchpad's X axis and Cam at the current car so that dragging acts on it.
	/// </summary>
	IEnumerator loadMenu(int i){
		yield return new WaitForSeconds(.5f);

		switch (i) {
		case 1:
			{
				levelSelectionObject.SetActive (true);
				break;
			}
		case 2:
			{
				CarsMenuObject.SetActive (true);
				Touchpad.SetActive (true);
				Touchpad.GetComponent<ETCTouchPad> ().axisX.directTransform = cars [currentCar].transform;
				Cam.Player = cars [currentCar];
				break;
			}
		case 3:
			{
				MainMenuObject.SetActive (true);
				break;
			}
		case 4:
			{
				MainMenuObject.SetActive (true);
				break;
			}
		case 5:
			{
				levelSelectionObject.SetActive (true);
				break;
			}

		default:
			break;
		}
	}


	/// <summary>
	/// Case 1 shows the current car's picker and grows ColorPicker, and case 2 hides it and shrinks
	/// it. Each case first cancels the opposite ease so the two never repeat at the same time.
	/// </summary>
	public void ColorButton(int i)
	{
		switch (i) {
		case 1:
			CancelInvoke ("StopLerp");
			InvokeRepeating ("StartLerp", 0.01f, 0.1f);
			pickerObject [currentCar].SetActive (true);
			break;
		case 2:
			CancelInvoke ("StartLerp");
			InvokeRepeating ("StopLerp", 0.01f, 0.1f);
			pickerObject [currentCar].SetActive (false);
			break;
		default:
			break;
		}
	}

	// The eases that ColorButton and MenuButton repeat every 0.1 s: the colour picker grows to full
	// size or shrinks to nothing, and the menu camera closes in (field of view 40) or backs out (60).
	// Each tick steps halfway to the target, and on arrival the routine cancels its own repeat.
	void StartLerp()
	{
		ColorPicker.transform.localScale = Vector3.Lerp (ColorPicker.transform.localScale, Vector3.one, 0.5f);
		// Unity's Vector3 equality allows a tiny tolerance, so the halving steps from scale 0
		// (0.5, 0.75, 0.875 and so on) end the repeat.
		if (ColorPicker.transform.localScale == Vector3.one)
			CancelInvoke ("StartLerp");
	}

	void StopLerp()
	{
		ColorPicker.transform.localScale = Vector3.Lerp (ColorPicker.transform.localScale, Vector3.zero, 0.5f);
		if (ColorPicker.transform.localScale == Vector3.zero)
			CancelInvoke ("StopLerp");
	}

	void CamCWStartLerp()
	{
		Camera.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (Camera.GetComponent<Camera> ().fieldOfView, 40, 0.5f);
		// From 60 the steps are 50, 45, 42.5 and so on, until Approximately accepts 40.
		if (Mathf.Approximately (Camera.GetComponent<Camera> ().fieldOfView, 40))
			CancelInvoke ("CamCWStartLerp");
	}

	void CamCWStopLerp()
	{
		Camera.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (Camera.GetComponent<Camera> ().fieldOfView, 60, 0.5f);
		if (Mathf.Approximately (Camera.GetComponent<Camera> ().fieldOfView, 60))
			CancelInvoke ("CamCWStopLerp");
	}

	/// <summary>
	/// Needs Wheelprice to have at least as many entries as WheelPriceText.
	/// </summary>
	public void WheelPriceSetter()
	{
		for(int i=0;i<WheelPriceText.Length;i++)
		{
			WheelPriceText [i].text = Wheelprice [i].ToString ();
		}
	}
	/// <summary>
	/// A locked level tile k shows the error unless Testing is set. Otherwise the level is stored
	/// as LevelNo and the lap dialog opens with the current lap count.
	/// </summary>
	public void EnterLap(int k)
	{
		if (LevelLock [k].activeSelf) {

			if(Testing==false)
			{
				ErrorMessage.text="Select Unlocked Level..!!";
				invalidSelectionObject.SetActive (true);
			}
			else{


				if(lap.text==string.Empty)
				{
					PlayerPrefs.SetInt ("Lap",int.Parse(LapText.text));
					
				}
				else
				{
					
					PlayerPrefs.SetInt ("Lap",int.Parse(LapText.text));
				}

				levelSelectionObject.SetActive (false);
				LapDialog.SetActive (true);
				LapText.text=currentlap.ToString();
				LevelNo = k;
			}
		} else {

			levelSelectionObject.SetActive (false);
			LapDialog.SetActive (true);
			LapText.text=currentlap.ToString();
			LevelNo = k;
		}

	}
	/// <summary>
	/// Case 1 raises the lap count and case 2 lowers it, one step at a time within 1 to 8, so
	/// pressing at 8 keeps 8. The pre-increment updates the field before the label shows it.
	/// </summary>
	public void lapdailognextprev(int i)
	{
		switch (i) {
		case 1:
			if (currentlap < 8)
			{
				LapText.text=(++currentlap).ToString();
			}
			break;

		case 2:
			if (currentlap > 1)
			{
				LapText.text=(--currentlap).ToString();
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Dispatches UI buttons by number. Numbers with no case, such as 5 or 26, fall to default and
	/// do nothing.
	/// </summary>
	public void MenuButton(int i)
	{
		switch (i) {

		case 1:// Start button
			// Sets one lap and hides every car before scene 1 loads.
			PlayerPrefs.SetInt ("Lap",1);
			disableAllCars();
			loadingObject.SetActive (true);
			MainMenuObject.SetActive (false);
			SceneManager.LoadSceneAsync (1);
			break;



		case 2:// quickrace button
			MainMenuObject.SetActive (false);
			StartCoroutine (loadMenu (1));
			break;

		case 3:// carchoose button
			// On first launch "ids" holds 0, 1, 2 and so on, so car k starts with wheel style k
			// until case 12 saves the real choices. savedid needs one entry per car, and each car
			// needs four wheels.
			int[] savedid=PlayerPrefsX.GetIntArray ("ids");
			for (int k = 0; k < cars.Length; k++) {
				for (int j = 0; j < 4; j++) {
					cars [k].GetComponent<CarsProperty>().wheels[j].GetComponent<CarWheelPlateScript>().wheelStyle = savedid[k];
				}
		}
			// Hides the arrow that cannot move: next on the last car, previous on the first.
			if(currentCar==cars.Length-1)
			{
				CarNextButton.gameObject.SetActive(false);
			}
			else if(currentCar==0)
			{
				CarPrevButton.gameObject.SetActive(false);
			}
			MainMenuObject.SetActive (false);
			StartCoroutine (loadMenu (2));
			break;

		case 4:// setting button
			settingMenuObject.SetActive (true);
			break;

		case 6:// Close setting button
			settingMenuObject.SetActive (false);
			break;

		case 7:// Nextbutton from car seletion
			NextPrev (1);
			break;
		case 8:// prevbutton from car selectio
			NextPrev (2);
			break;
		case 9:
			NextPrev (3);
			break;
		case 10:
			NextPrev (4);
			break;
		case 11:
			levelSelectionObject.SetActive (false);
			StartCoroutine (loadMenu (3));
			break;
		case 12:// car selection done button

			// Done is ignored while any error or purchase dialog is still open.
			if(!InsufficientMoneyDialog.activeSelf && !invalidSelectionObject.activeSelf && !showPurchaseDialog.activeSelf)
			{
				if(!CarLockImage.gameObject.activeSelf)
				{
					// The wheel style of wheel 0 stands for the whole car when styles are saved. The
					// chosen car is saved too, so the start button races it.
					int[] ids=new int[cars.Length];

					for (int j = 0; j < cars.Length; j++) {
						ids[j]=cars [j].GetComponent<CarsProperty>().wheels[0].GetComponent<CarWheelPlateScript>().wheelStyle;

					}
					PlayerPrefsX.SetIntArray("ids",ids);
					PlayerPrefs.SetInt ("Car", currentCar);

					pickerObject [currentCar].SetActive (true);
					Touchpad.SetActive (false);
					CarsMenuObject.SetActive (false);
					if (CarLockImage.gameObject.activeSelf) {
						currentCar = PlayerPrefs.GetInt ("Car");
					}
					StartCoroutine (loadMenu (4));
				}
				else
				{
					ErrorMessage.text="Select Unlocked Car..!!";
					invalidSelectionObject.SetActive (true);
				}
			}
			break;

		case 13:
			playButton (2);
			break;
		case 14:// Done button
            break;
		case 15: // purchase

			PurchaseButton (1);
			break;
		case 16://carpricebackbutton

			PurchaseButton(2);

			break;

		case 17:// car purchase gameplay engine code
			// true takes the car branch (1) of purchaseConfirmButton, and false takes the wheel
			// branch (3).
			if (carornot == true) {
				purchaseConfirmButton (1, 0);
			}
			else
			{

				purchaseConfirmButton (3, 0);
			}

			break;
		case 18:// savebutton sound

			soundSetting (1);
			break;
		case 19://savebutton music

			soundSetting (2);
			break;
		case 20://ColorButton

			CarsMenuObject.SetActive (false);
			ColorPickerMenu.SetActive (true);
            ColorDoneButton.SetActive (true);
			Touchpad.SetActive (true);
			pickerObject [currentCar].SetActive (true);
			// Opening the colour, wheel or config panels zooms the camera in, and their done or
			// back cases zoom it out. Each first cancels the opposite ease.
			CancelInvoke ("CamCWStopLerp");
			InvokeRepeating ("CamCWStartLerp", 0.01f, 0.1f);
			break;
		case 21://wheel button
			CarsMenuObject.SetActive (false);
            WheelSelectMenu.SetActive (true);
			WheelDoneButton.SetActive (true);
			Touchpad.SetActive (true);
			WheelScrollObject.SetActive (true);
			CancelInvoke ("CamCWStopLerp");
			InvokeRepeating ("CamCWStartLerp", 0.01f, 0.1f);
			break;
		case 22://Colordonebutton
			saveColor ();
			ColorPickerMenu.SetActive (false);
            ColorDoneButton.SetActive (false);
			Touchpad.SetActive (true);
			CarsMenuObject.SetActive (true);
			pickerObject [currentCar].SetActive (false);
			CancelInvoke ("CamCWStartLerp");
			InvokeRepeating ("CamCWStopLerp", 0.01f, 0.1f);
			break;
		case 23:// wheeldonebutton

			// Leaves the wheel menu only if the previewed wheel is owned, and opens the purchase
			// dialog otherwise.
			purchaseCode (purchaseWheelId);
			break;
		case 24://confibutton
			CarConfigMenu.SetActive (true);
			CarConfigDone.SetActive (true);
			Touchpad.SetActive (true);
			CarsMenuObject.SetActive (false);
			CarConfigDialog.SetActive (true);
			CancelInvoke ("CamCWStopLerp");
			InvokeRepeating ("CamCWStartLerp", 0.01f, 0.1f);
			break;
		case 25://confibackbutton
			CarConfigMenu.SetActive (false);
			CarConfigDone.SetActive (false);
			Touchpad.SetActive (true);
			CarsMenuObject.SetActive (true);
			CarConfigDialog.SetActive (false);
			CancelInvoke ("CamCWStartLerp");
			InvokeRepeating ("CamCWStopLerp", 0.01f, 0.1f);
			break;
		case 27://level button
			LevelButton(LevelNo);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Copies each car's picker colour into carColor by index and saves it as "CarColor", so
	/// pickerObject needs an entry for every carColor.
	/// </summary>
	void saveColor()//Save At selection
	{
		for(int i=0;i<carColor.Length;i++)
		{
			carColor[i] = pickerObject[i].GetComponent<ColorPicker>().CurrentColor;


		}
		PlayerPrefsX.SetColorArray ("CarColor", carColor);



	}

	public void closeDialog(GameObject g)
	{
		g.SetActive (false);
	}
	void Awake()
	{
		
	}

	/// <summary>
	/// GetInt returns 0 for a missing key, so FirstLaunch seeds the defaults only while the flag is
	/// unset. LoadGameSetting then reads them on every start.
	/// </summary>
	void Start () {


		int isFirstTime=PlayerPrefs.GetInt("FirstLauncherssssss");
		// first time 
		if(isFirstTime==0)
		{
			FirstLaunch ();
			PlayerPrefs.SetInt("FirstLauncherssssss",1);
		}
		// working all time
		LoadGameSetting ();


	} 
	/// <summary>
	/// Clearing IsNext makes the next launch open the main menu. Save writes the prefs out at once.
	/// </summary>
	public void OnApplicationQuit()
	{
		IsNext = 0;
		PlayerPrefs.SetInt("IsNext", IsNext);
		PlayerPrefs.Save();
	}
	void disableAllCars()
	{
		for(int i=0;i<cars.Length;i++)
		{
			cars[i].SetActive(false);
		}

	}

	// firsttime launching 
	void FirstLaunch()
	{
		carColor = new Color[8];
		int[] ids=new int[cars.Length];
		for (int j = 0; j < cars.Length; j++) {
			ids[j]=j;
			// Each car's wheel flags, style 0 owned, as the "0" in WheelPurchase below says.
			cars [j].GetComponent<CarsProperty> ().wheelPurchase [0] = 1;
			PlayerPrefsX.SetIntArray ("WheelPurchase" + j, cars [j].GetComponent<CarsProperty> ().wheelPurchase);
		}
		// Car j starts with wheel style j, the value that MenuButton case 3 restores.
		PlayerPrefsX.SetIntArray ("ids",ids);

		// Keeps an existing owned-wheel list. Otherwise style 0 is the only owned wheel.
		if(PlayerPrefs.HasKey("WheelPurchase")){
			WheelPurchase = PlayerPrefs.GetString ("WheelPurchase");
		}
		else
		{
			PlayerPrefs.SetString ("WheelPurchase", "0");
		}
		PlayerPrefs.SetInt ("SFX", 1);
		PlayerPrefs.SetInt ("Music", 1);
		PlayerPrefs.SetInt("Money",0);
		purchaseCarArray = new int[cars.Length];

		// Only car 0 starts owned.
		purchaseCarArray [0] = 1;
		PlayerPrefsX.SetIntArray("PurhcaseCar",purchaseCarArray);
		savOriginal=new Color[carMaterial.Length];
		carColor = new Color[carMaterial.Length];
		// The saved colours start as the materials' own colours, so the first LoadGameSetting
		// reapplies those same colours.
		for(int i=0;i<carMaterial.Length;i++)
		{
			carColor[i] = carMaterial[i].color;
			savOriginal[i] = carMaterial[i].color;

		}
		PlayerPrefsX.SetColorArray("CarColor",carColor);



		// Only the first level starts unlocked.
		UnlockedLevel = 1;
		PlayerPrefs.SetInt ("Unlock", UnlockedLevel);
	}


	// sound button
	public void soundSetting(int i)
	{
		switch (i) {
		case 1:
			if (BgmusicToggle.isOn) {
				BgMusic.mute = false;
				musicCheck.SetActive (true);
				musicUncheck.SetActive (false);
				PlayerPrefs.SetInt ("Music", 1);
			} else {
				BgMusic.mute = true;
				musicCheck.SetActive (false);
				musicUncheck.SetActive (true);
				PlayerPrefs.SetInt ("Music",0);
			}
			break;
				case 2:
			if (SFXToggle.isOn) {
				SFX.mute = false;
				sfxCheck.SetActive (true);
				sfxUncheck.SetActive (false);
				PlayerPrefs.SetInt ("SFX", 1);
			} else {
				SFX.mute = true;
				sfxCheck.SetActive (false);
				sfxUncheck.SetActive (true);
				PlayerPrefs.SetInt ("SFX", 0);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Reloads the current car's saved wheel flags into its CarsProperty and shows a lock on every
	/// style not flagged 1. The saved array needs at least as many entries as WheelLock.
	/// </summary>
	public void WheelLockSetting()
	{

		cars [currentCar].GetComponent<CarsProperty> ().wheelPurchase=PlayerPrefsX.GetIntArray ("WheelPurchase"+currentCar);
		int[] WheelId=cars[currentCar].GetComponent<CarsProperty>().wheelPurchase;
		for(int i=0;i<WheelLock.Length;i++)
		{
			if (WheelId [i] == 1) {
				
				WheelLock [i].gameObject.SetActive (false);
			} else {
				
				WheelLock [i].gameObject.SetActive (true);
			}
		}

	}
	//loading all game setting like savedcarindex,level and the car purchased from the playerprefs 
	void LoadGameSetting()
	{

		Money = PlayerPrefs.GetInt ("Money");
		carColor = PlayerPrefsX.GetColorArray ("CarColor");
    
		// Each colour goes to both carMaterial and the shared material of the car's first child,
		// so carColor must not be longer than carMaterial or cars.
		for (int i=0;i<carColor.Length;i++)
		{
			carMaterial[i].color =carColor[i];
			cars[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer> ().sharedMaterial.color = carColor [i];
		}
		purchaseCarArray = PlayerPrefsX.GetIntArray ("PurhcaseCar");
		WheelPriceSetter ();
		Touchpad.SetActive (false);
		if (PlayerPrefs.GetInt ("SFX") ==1) {
			SFXToggle.isOn = true;
			sfxCheck.SetActive (true);
			sfxUncheck.SetActive (false);
            SFX.mute = false;

        }
		else
		{
			SFXToggle.isOn=false;
			sfxCheck.SetActive (false);
			sfxUncheck.SetActive (true);
            SFX.mute = true;
        }
		if (PlayerPrefs.GetInt ("Music") == 1) {

			BgMusic.mute=false;
			musicCheck.SetActive (true);
			musicUncheck.SetActive (false);
			BgmusicToggle.isOn=true;
		} else {
			
			BgMusic.mute=true;
			musicCheck.SetActive (false);
			musicUncheck.SetActive (true);
			BgmusicToggle.isOn=false;
		}
		currentCar=PlayerPrefs.GetInt("Car");
		currentLevel=PlayerPrefs.GetInt("CLevel");
		CarConfig();
		LockCheck(1);
		priceLabel(1);
		MainMenuObject.SetActive (true);
		priceLabel (1);
		UnlockedLevel=PlayerPrefs.GetInt ("Unlock");
		// Locks every level and then unlocks the first UnlockedLevel. For example, "Unlock" 3
		// opens tiles 0 to 2, and it must not exceed LevelLock.Length.
		for(int i=0;i<LevelLock.Length;i++)
		{
			LevelLock [i].SetActive (true);
		}
		for(int i=0;i<UnlockedLevel;i++)
		{
			LevelLock [i].SetActive (false);
		}
		cars [currentCar].SetActive (true);
		Cam.Player = cars [currentCar];
		moneyUpdateText (PlayerPrefs.GetInt ("Money"));
		// IsNext is 1 when the saved flag asks to come back straight into level selection.
		IsNext=PlayerPrefs.GetInt("IsNext");
		if (IsNext == 1) {
			MainMenuObject.SetActive (false);
			levelSelectionObject.SetActive (true);
		}
		else {
			MainMenuObject.SetActive (true);
			levelSelectionObject.SetActive (false);
		}
	}

	/// <summary>
	/// Copies the current car's stats into the four sliders.
	/// </summary>
	void CarConfig()
	{
		speedSlider.value=cars [currentCar].GetComponent<CarsProperty> ().Speed;
		torqueSlider.value=cars [currentCar].GetComponent<CarsProperty> ().Torque;
		GearSlider.value=cars [currentCar].GetComponent<CarsProperty> ().Gear;
		HandlingSlider.value=cars [currentCar].GetComponent<CarsProperty> ().Handling;

	}
	// Lock if the car is not purchased !! 
	void LockCheck(int i)
	{
		switch (i) {
		case 1:
			if (purchaseCarArray [currentCar] == 1) {
				CarLockImage.gameObject.SetActive (false);
			} else {
				CarLockImage.gameObject.SetActive (true);
	
			}

			break;


		default:
			break;
		}

	}
	// The price if the car show when the car is locked
	void priceLabel(int i)
	{
		switch (i) {
		case 1:
			carPriceText.text = CarpriceArray [currentCar].ToString ();
			break;


		default:
			break;
		}
	}

	// car Naviagtion function for on car selection
	void NextPrev(int i)
	{
		switch (i) {
		case 1:
			if(currentCar<cars.Length-1)
			{
				cars[currentCar].SetActive(false);
				currentCar++;
				CarConfig();
				LockCheck(1);
				priceLabel(1);
				Touchpad.GetComponent<ETCTouchPad>().axisX.directTransform=cars[currentCar].transform;
				cars[currentCar].SetActive(true);
				Cam.Player = cars [currentCar];
				// With five cars, moving from 3 to 4 hides the next arrow. Any other move shows
				// both arrows.
				if (currentCar == cars.Length-1) {
					CarNextButton.gameObject.SetActive (false);
				} else {
					CarNextButton.gameObject.SetActive (true);
					CarPrevButton.gameObject.SetActive (true);
				}
			}
			break;
		case 2:
			if(currentCar>0)
			{
				cars[currentCar].SetActive(false);
				currentCar--;
				priceLabel(1);
				CarConfig();
				LockCheck(1);
				Touchpad.GetComponent<ETCTouchPad>().axisX.directTransform=cars[currentCar].transform;
				cars[currentCar].SetActive(true);
				Cam.Player = cars [currentCar];
				if(currentCar==0)
				{
					CarPrevButton.gameObject.SetActive(false);
				}
				else
				{
					CarPrevButton.gameObject.SetActive(true);
					CarNextButton.gameObject.SetActive(true);
				}

			}
			break;
		default:
			break;
		}
	}

	// Purchase Car Buttons
	void     PurchaseButton(int i)
	{
		switch (i) {
		case 1://purchase button
			// Money equal to the price is enough.
			if (CarpriceArray [currentCar] <= Money) {
				carornot = true;
				showPurchaseDialog.SetActive (true);
			} else {
				InsufficientMoneyDialog.SetActive (true);
			}
			break;
		case 2://back out of the purchase dialog
			showPurchaseDialog.SetActive (false);
			break;


		default:
			break;
		}
	}

	// updating money which is in the playerpref after player purchased a car 
	void moneyUpdateText(int money)
	{
		for (int i = 0;i<MoneyText.Length;i++) {
			MoneyText [i].text = money.ToString ();
		}
	}
		// purchase transaction while purchase the car
	void purchaseConfirmButton(int i ,int j=0)
	{
		switch (i) {
		case 1:
			// Saved under "PurhcaseCar", the key that FirstLaunch and LoadGameSetting use.
			purchaseCarArray [currentCar] = 1;
			PlayerPrefsX.SetIntArray("PurhcaseCar",purchaseCarArray);
			Money -= CarpriceArray [currentCar];
			PlayerPrefs.SetInt ("Money", Money);
			moneyUpdateText (Money);
			CarLockImage.gameObject.SetActive (false);
			showPurchaseDialog.SetActive (false);
			break;

		case 3:
			// Money equal to the price is enough. The bought id is appended to the comma list
			// that purchaseCode searches.
			if (Money >= Wheelprice [purchaseWheelId]) {
				WheelPurchase = PlayerPrefs.GetString ("WheelPurchase");
				WheelPurchase = WheelPurchase + "," + purchaseWheelId.ToString ();
				PlayerPrefs.SetString ("WheelPurchase", WheelPurchase);
				// Reads the saved flags first, so the new flag is added to them and written back
				// under the per-car key that WheelLockSetting reads.
				cars [currentCar].GetComponent<CarsProperty> ().wheelPurchase = PlayerPrefsX.GetIntArray ("WheelPurchase" + currentCar);
				cars [currentCar].GetComponent<CarsProperty> ().wheelPurchase [purchaseWheelId] = 1;
				PlayerPrefsX.SetIntArray ("WheelPurchase" + currentCar, cars [currentCar].GetComponent<CarsProperty> ().wheelPurchase);
				Money -= Wheelprice [purchaseWheelId];
				PlayerPrefs.SetInt ("Money", Money);
				moneyUpdateText (Money);
				showPurchaseDialog.SetActive (false);
				WheelSelectMenu.SetActive (false);
				CarsMenuObject.SetActive (true);
			} else {
				showPurchaseDialog.SetActive (false);
				InsufficientMoneyDialog.SetActive (true);
			}

			break;
		}

	}

	/// <summary>
	/// Saves the lap count, colours, level i, car, money and owned cars, then loads scene 1.
	/// LapText must hold a number for int.Parse.
	/// </summary>
	public void LevelButton(int i)
	{
		
		PlayerPrefs.SetInt ("Lap",int.Parse(LapText.text));
		loadingObject.SetActive (true);
		LapDialog.SetActive (false);
		PlayerPrefsX.SetColorArray ("CarColor", carColor);
		PlayerPrefs.SetInt("Level", i);
		PlayerPrefs.SetInt ("Car", currentCar);
		PlayerPrefs.SetInt ("Money", Money);
		PlayerPrefsX.SetIntArray ("PurhcaseCar",purchaseCarArray);
		SceneManager.LoadSceneAsync (1);
	}
	// back button of the wheel menu
	public void WheelbackButton()
	{
		purchaseCode (purchaseWheelId);
	}




	// playcommand
	 void playButton(int i)
	{
		 

		switch (i) {

		case 1:
			PlayerPrefs.SetInt ("Lap",int.Parse(LapText.text));
			loadingObject.SetActive (true);
			PlayerPrefsX.SetColorArray ("CarColor", carColor);
			SceneManager.LoadSceneAsync (currentLevel+1);
			PlayerPrefs.SetInt ("Car", currentCar);
			PlayerPrefs.SetInt ("Level", currentLevel);
			disableAllCars ();
			PlayerPrefsX.SetIntArray ("PurhcaseCar", purchaseCarArray);
			PlayerPrefs.SetInt ("Money", Money);
			break;

		case 2:
			if (CarLockImage.gameObject.activeSelf) {
				ErrorMessage.text="Select Unlocked Car..!!";
				invalidSelectionObject.SetActive (true);
				
			} else {
				CarsMenuObject.SetActive (false);
				StartCoroutine (loadMenu (5));
			}
			break;
		default:
			break;
		}

	}
}
