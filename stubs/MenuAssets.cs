// Stand-ins for the store assets of the main menu: ETCTouchPad (the touch pad that turns the shown
// car), ColorPicker (its current colour, handed on to what the scene wires to its change) and
// RotateAroundC (the menu camera keeps looking at Player).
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
	// What the scene wires to a change of colour, as its UnityEvent would call it.
	public event System.Action<Color> onValueChanged;

	Color color = new Color (1, 1, 1);

	public Color CurrentColor {
		get { return color; }
		set {
			color = value;
			if (onValueChanged != null)
				onValueChanged (value);
		}
	}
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
