// Stand-in for the car controller asset (RCC_*): plain fields as the game's scripts set and read them,
// RCC_Settings made on first use, RCC_MobileButtons showing its buttons (its children) only for the
// Mobile controller type. No vehicle physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public RCC_WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;
	public AudioSource NOSSound;
	public bool useNOS, engineRunning = true, canControl = true;
	public float boostInput, speed, brakeInput;

	// The boost itself is vehicle physics, which is left out here.
	public void NOS () { }

	public void ResetCar ()
	{
		speed = 0;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
	}
}

public class RCC_WheelCollider : MonoBehaviour
{
	public float camber;
}

public class RCC_UIController : MonoBehaviour
{
	// 1 while the button is held.
	public float input;
}

public class RCC_UISteeringWheelController : MonoBehaviour { }

public class RCC_MobileButtons : MonoBehaviour
{
	public static RCC_MobileButtons RMBInstance;
	public RCC_CarControllerV3 carControllers;

	void Awake ()
	{
		RMBInstance = this;
	}

	public void ChangeButton ()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild (i).gameObject.SetActive (RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Mobile);
	}
}

public class RCC_Settings
{
	public enum ControllerType { Keyboard, Mobile }

	static RCC_Settings instance;
	public ControllerType controllerType;
	public int toolbarSelectedIndex;
	public bool useAccelerometerForSteering, useSteeringWheelForSteering;

	public static RCC_Settings Instance {
		get {
			if (instance == null)
				instance = new RCC_Settings ();
			return instance;
		}
	}
}
