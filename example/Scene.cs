using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What both scene builders share: making objects, and the assets that outlive a scene, the cars'
/// materials, so that the colours chosen in the menu reach the race. Art is a blank placeholder.
/// </summary>
static class Scene
{
	public static Material[] CarMaterials;

	/// <summary>The assets as a fresh start loads them.</summary>
	public static void LoadAssets ()
	{
		CarMaterials = new Material[] {
			new Material { name = "CarPaint1", color = new Color (0.8f, 0.1f, 0.1f) },
			new Material { name = "CarPaint2", color = new Color (0.1f, 0.3f, 0.8f) },
			new Material { name = "CarPaint3", color = new Color (0.9f, 0.8f, 0.1f) },
		};
	}

	public static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.position = parent.transform.position;
		}
		go.SetActive (active);
		return go;
	}

	public static T Add<T> (string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	public static Text Label (string name, GameObject parent, string text)
	{
		Text label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	public static Sprite Blank (string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>Four wheels, each with its twelve style plates.</summary>
	public static GameObject[] Wheels (GameObject car)
	{
		GameObject[] wheels = new GameObject[4];
		for (int i = 0; i < wheels.Length; i++) {
			CarWheelPlateScript wheel = Add<CarWheelPlateScript> ("Wheel" + (i + 1), car);
			wheel.plates = new GameObject[12];
			for (int j = 0; j < wheel.plates.Length; j++)
				wheel.plates [j] = Make ("Plate" + (j + 1), wheel.gameObject);
			wheels [i] = wheel.gameObject;
		}
		return wheels;
	}
}
