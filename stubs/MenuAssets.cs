// Stand-ins for the store assets of the main menu: ETCTouchPad (the touch pad that turns the shown
// car), ColorPicker (its current colour) and RotateAroundC (the menu camera keeps looking at Player).
using UnityEngine;

public class ETCTouchPad : MonoBehaviour
{
	public ETCAxis axisX = new ETCAxis ();
}

[System.Serializable]
public class ETCAxis
{
	// The transform that a drag along this axis turns.
	public Transform directTransform;
}

public class ColorPicker : MonoBehaviour
{
	public Color CurrentColor = new Color (1, 1, 1);
}

public class RotateAroundC : MonoBehaviour
{
	public GameObject Player;

	void LateUpdate ()
	{
		if (Player)
			transform.LookAt (Player.transform);
	}
}
