/*
 * Runs the game from text commands. Main calls Begin once, then hands each input line to Run until
 * Run returns false. Run lets Carry split the line on spaces and dispatch on the first word.
 * Argument, format and index errors are logged, and the loop goes on. Most commands reach objects
 * through Find, so they act on whatever the current scene built. An unknown first word goes to
 * Click, which calls a public method of a script by reflection. Show, Inspect and Format print
 * state, and Format recurses into collections.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. It gives the engine stand-in the two scene builders, loads the main
/// menu and runs the player's commands (shared/design.md), one a line, from standard input. Every log
/// line goes to standard output.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Seconds of unscaled time per simulated frame; wait 0.5 runs Math.Round(0.5 / 0.02) = 25
	/// frames.
	/// </summary>
	public const float FrameTime = 0.02f;

	public static void Main ()
	{
		Begin ();
		string line;
		// ReadLine gives null at the end of input, which runs as quit, so Engine.Quit still calls
		// OnApplicationQuit and saves PlayerPrefs.
		do
			line = Console.ReadLine ();
		while (Run (line ?? "quit"));
	}

	/// <summary>A start, going on from what is stored: the main menu loaded and its first frame run.</summary>
	public static void Begin ()
	{
		// Frame multiplies by timeScale, so 1 here makes the first frame advance a full FrameTime.
		Time.timeScale = 1;
		// Must come before Load, since MenuScene.Build reads Scene.CarMaterials.
		Scene.LoadAssets ();
		// Index 0 is the menu and 1 the race; a script's SceneManager.LoadSceneAsync(1) is built
		// by RaceScene.Build.
		Engine.Scenes = new Action[] { MenuScene.Build, RaceScene.Build };
		Engine.Load (0);
		// One frame so that every Start has run before the first command.
		Engine.Frame (FrameTime);
	}

	/// <summary>Runs one command; false for quit. A command that can't be carried out says why.</summary>
	public static bool Run (string line)
	{
		try {
			return Carry (line);
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Debug.LogError (e.Message);
			return true;
		}
	}

	static bool Carry (string line)
	{
		// Repeated spaces give no empty words, so a blank line does nothing.
		string[] w = line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		// The third word names the car for trigger, leave, hit and unhit; without it the object
		// named Player is used.
		string car = w.Length > 2 ? w [2] : "Player";
		switch (w [0]) {
		case "quit":
			Engine.Quit ();
			return false;
		case "wait":
			for (int n = (int)Math.Round (float.Parse (w [1], CultureInfo.InvariantCulture) / FrameTime); n > 0; n--)
				Engine.Frame (FrameTime);
			break;
		case "set":
			Set (Find (w [1]), w [2]);
			break;
		case "move":
			Move (Find (w [1]), int.Parse (w [2]));
			break;
		case "trigger":
		case "leave":
			// Triggers hand the tagged object's Collider to the car's handler.
			Contact (w [0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", w [1], car, true);
			break;
		case "hit":
		case "unhit":
			// Collisions hand a Collision that wraps the tagged object.
			Contact (w [0] == "hit" ? "OnCollisionEnter" : "OnCollisionExit", w [1], car, false);
			break;
		case "ground":
			Ground (Find (w [1]), w [2]);
			break;
		case "show":
			// Without a name, every root object is printed with its active subtree.
			foreach (GameObject go in w.Length > 1 ? new GameObject[] { Find (w [1]) } : Engine.Objects.Where (o => o.transform.parent == null).ToArray ())
				Show (go, 0);
			break;
		case "inspect":
			Inspect (Find (w [1]));
			break;
		default:
			// The argument is the rest of the line after the command word, so it may hold spaces;
			// a command word alone gives null.
			Click (w [0], w.Length > 1 ? line.Trim ().Substring (w [0].Length).Trim () : null);
			break;
		}
		return true;
	}

	/// <summary>The scene object of that name, an active one first.</summary>
	public static GameObject Find (string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.Objects)
			if (go.name == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy))
				found = go;
		if (found == null)
			throw new ArgumentException ("No object is called " + name);
		return found;
	}

	// A click: the public method of that name on the scene's script that has it.
	static void Click (string method, string arg)
	{
		foreach (GameObject go in Engine.Objects)
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour> ()) {
				// DeclaredOnly skips inherited methods; the first script in scene order that
				// declares the method takes the click.
				MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m == null)
					continue;
				// Only the first parameter counts: an int parses the argument, a GameObject looks
				// it up with Find, and any other type gets the string. A method with no parameters
				// gets no arguments.
				Type type = m.GetParameters ().Select (p => p.ParameterType).FirstOrDefault ();
				object value = type == typeof(int) ? int.Parse (arg) : type == typeof(GameObject) ? Find (arg) : (object)arg;
				Engine.Call (b, m, type == null ? null : new object[] { value });
				return;
			}
		Console.WriteLine ("No control calls " + method);
	}

	static void Set (GameObject go, string value)
	{
		// Each recognised component on the object takes the value; "on" sets a toggle or a held
		// button, and any other word clears it.
		if (go.GetComponent<Toggle> ())
			go.GetComponent<Toggle> ().isOn = value == "on";
		if (go.GetComponent<InputField> ())
			go.GetComponent<InputField> ().text = value;
		if (go.GetComponent<RCC_UIController> ())
			go.GetComponent<RCC_UIController> ().input = value == "on" ? 1 : 0;
		if (go.GetComponent<ColorPicker> ()) {
			// A colour is given as "r,g,b" in invariant floats; the ColorPicker setter fires
			// onValueChanged.
			float[] c = value.Split (',').Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
			go.GetComponent<ColorPicker> ().CurrentColor = new Color (c [0], c [1], c [2]);
		}
	}

	// Puts the car on that waypoint of its track, facing the way it moved.
	static void Move (GameObject car, int waypoint)
	{
		// Needs a RankingScript; a waypoint past the end fails with an index error that Run
		// reports.
		Vector3 to = car.GetComponent<RankingScript> ().waypoints [waypoint].transform.position;
		Vector3 way = to - car.transform.position;
		car.transform.position = to;
		// A move onto the spot the car already holds gives no direction, so its rotation is kept.
		if (way.magnitude > 0)
			car.transform.rotation = Quaternion.LookRotation (way);
	}

	static void Contact (string method, string tag, string car, bool trigger)
	{
		GameObject other = GameObject.FindGameObjectWithTag (tag);
		// When nothing carries the tag, the command does nothing.
		if (other)
			Find (car).SendMessage (method, trigger ? other.GetComponent<Collider> () : (object)new Collision (other));
	}

	static void Ground (GameObject car, string tag)
	{
		GameObject other = tag == "air" ? null : GameObject.FindGameObjectWithTag (tag);
		// "air" lifts every wheel; a tag that no object carries leaves the wheels as they were.
		if (tag != "air" && !other)
			return;
		foreach (WheelCollider wheel in car.GetComponentsInChildren<WheelCollider> ())
			wheel.ground = other ? other.GetComponent<Collider> () : null;
	}

	static void Show (GameObject go, int depth)
	{
		// An inactive object hides its whole subtree, even active children.
		if (!go.activeSelf)
			return;
		StringBuilder line = new StringBuilder (new string (' ', 2 * depth) + go.name);
		Text text = go.GetComponent<Text> ();
		if (text)
			line.Append (" \"" + text.text + "\"");
		Toggle toggle = go.GetComponent<Toggle> ();
		if (toggle)
			line.Append (toggle.isOn ? " [on]" : " [off]");
		Slider slider = go.GetComponent<Slider> ();
		if (slider)
			line.Append (" = " + slider.value.ToString (CultureInfo.InvariantCulture));
		Image image = go.GetComponent<Image> ();
		if (image)
			line.Append (" (image " + Format (image.sprite) + ", fill " + image.fillAmount.ToString (CultureInfo.InvariantCulture) + (image.enabled ? ")" : ", disabled)"));
		MeshRenderer renderer = go.GetComponent<MeshRenderer> ();
		if (renderer && renderer.sharedMaterial)
			line.Append (" (paint " + Format (renderer.sharedMaterial.color) + ")");
		Console.WriteLine (line);
		for (int i = 0; i < go.transform.childCount; i++)
			Show (go.transform.GetChild (i).gameObject, depth + 1);
	}

	// Each public field and property of the object's components, as an inspector lists them.
	static void Inspect (GameObject go)
	{
		foreach (Component c in go.GetComponents<Component> ()) {
			Console.WriteLine (c.GetType ().Name);
			foreach (MemberInfo m in c.GetType ().GetMembers (BindingFlags.Public | BindingFlags.Instance)) {
				// Only members declared on Component and Object themselves are skipped, so
				// Behaviour's enabled is still listed.
				if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object))
					continue;
				FieldInfo f = m as FieldInfo;
				PropertyInfo p = m as PropertyInfo;
				if (f != null)
					Console.WriteLine ("  " + m.Name + " = " + Format (f.GetValue (c)));
				else if (p != null && p.GetIndexParameters ().Length == 0)
					Console.WriteLine ("  " + m.Name + " = " + Format (p.GetValue (c)));
			}
		}
	}

	static string Format (object value)
	{
		UnityEngine.Object o = value as UnityEngine.Object;
		// A destroyed Unity object is false as a bool though not null, so it prints None.
		if (value == null || o != null && !o)
			return "None";
		if (o != null)
			return o.name;
		// Strings are IEnumerable, so they are caught first; other collections print as nested
		// lists, such as [0, 3000, 6000].
		if (value is string || !(value is IEnumerable))
			return Convert.ToString (value, CultureInfo.InvariantCulture);
		return "[" + string.Join (", ", ((IEnumerable)value).Cast<object> ().Select (Format)) + "]";
	}
}
