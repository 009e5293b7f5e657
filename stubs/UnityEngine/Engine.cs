// Stand-in for Unity's player loop and scene loading; Engine itself is not a Unity class but the hooks
// that the start drives it by. A scene is what the start's builder for its index makes: all Awakes of a
// new scene before any Start, Start before a behaviour's first Update, then Update, due invokes and
// coroutines (in scaled time), and LateUpdate. Only active objects and enabled behaviours take part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds one list of scene objects plus the pending invokes and coroutines, and Load empties
	/// all three. Frame walks them in a fixed order, and a scene requested during a frame is loaded
	/// only after LateUpdate.
	/// </summary>
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public MethodInfo method;
			public double next;
			public float rate;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resume;
			public int frame;
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// The start's builder for each scene index.
		public static Action[] Scenes;
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static bool building;
		internal static int loaded, pending = -1;
		internal static double time;
		static int frame;

		public static IList<GameObject> Objects { get { return scene.AsReadOnly (); } }

		// Takes a prefab out of the scene: it takes no part until instantiated.
		public static void Asset (GameObject prefab)
		{
			prefab.inScene = false;
			scene.Remove (prefab);
			foreach (Transform child in prefab.transform.children)
				Asset (child.gameObject);
		}

		public static void Load (int index)
		{
			foreach (GameObject go in scene)
				go.Kill ();
			scene.Clear ();
			invokes.Clear ();
			routines.Clear ();
			pending = -1;
			loaded = index;
			building = true;
			try {
				Scenes [index] ();
			} finally {
				building = false;
			}
			foreach (GameObject go in scene.ToArray ())
				Wake (go);
		}

		public static void Frame (float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour b in Live ())
					if (!b.started && Runs (b)) {
						b.started = again = true;
						Call (b, "Start", null);
					}
			}
			foreach (MonoBehaviour b in Live ())
				if (b.started && Runs (b))
					Call (b, "Update", null);
			invokes.RemoveAll (i => i.owner.destroyed);
			foreach (Invocation i in invokes.ToArray ())
				if (invokes.Contains (i) && Runs (i.owner) && time + 1e-6 >= i.next) {
					i.next += i.rate;
					Call (i.owner, i.method, null);
				}
			routines.RemoveAll (r => r.owner.destroyed);
			foreach (Routine r in routines.ToArray ())
				if (routines.Contains (r) && Runs (r.owner) && r.frame < frame && time + 1e-6 >= r.resume)
					Step (r);
			foreach (MonoBehaviour b in Live ())
				if (b.started && Runs (b))
					Call (b, "LateUpdate", null);
			if (pending >= 0)
				Load (pending);
		}

		public static void Quit ()
		{
			foreach (MonoBehaviour b in Live ())
				Call (b, "OnApplicationQuit", null);
			PlayerPrefs.Save ();
		}

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy)
					live.AddRange (go.GetComponents<MonoBehaviour> ());
			return live;
		}

		static bool Runs (MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		static void Wake (GameObject go)
		{
			if (!building && go.inScene && go.activeInHierarchy)
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour> ())
					if (!b.awoken) {
						b.awoken = true;
						Call (b, "Awake", null);
					}
		}

		// Awake for each script of the object and its children that has just become active.
		internal static void WakeTree (GameObject go)
		{
			Wake (go);
			foreach (Transform child in go.transform.children.ToArray ())
				WakeTree (child.gameObject);
		}

		internal static bool Call (MonoBehaviour b, string method, object value)
		{
			Type[] types = value == null ? Type.EmptyTypes : new Type[] { value.GetType () };
			for (Type t = b.GetType (); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod (method, Any | BindingFlags.DeclaredOnly, null, types, null);
				if (m != null) {
					Call (b, m, value == null ? null : new object[] { value });
					return true;
				}
			}
			return false;
		}

		// A script's exception is logged and the frame goes on, as in Unity. The start's clicks come
		// this way too.
		public static void Call (MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
		}

		internal static void InvokeRepeating (MonoBehaviour owner, string name, float delay, float rate)
		{
			MethodInfo m = owner.GetType ().GetMethod (name, Any, null, Type.EmptyTypes, null);
			if (m == null)
				Debug.LogError ("Trying to Invoke method: " + owner.GetType ().Name + "." + name + " couldn't be called.");
			else
				invokes.Add (new Invocation { owner = owner, name = name, method = m, next = time + delay, rate = rate });
		}

		internal static void Step (Routine r)
		{
			if (!r.body.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resume = time + (wait == null ? 0 : wait.seconds);
			r.frame = frame;
			if (!routines.Contains (r))
				routines.Add (r);
		}

		// Clones the object with its children and components; every reference into the cloned
		// hierarchy points at the clone's counterpart.
		internal static GameObject Clone (GameObject original, Vector3 position, Quaternion rotation)
		{
			// Copies every instance field that is neither readonly nor NonSerialized, private ones
			// included; Unity's Instantiate carries over only serialized fields.
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					for (Type t = pair.Key.GetType (); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields (Any | BindingFlags.DeclaredOnly))
							if (!f.IsInitOnly && !f.IsDefined (typeof(NonSerializedAttribute), false))
								f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			WakeTree (copy);
			return copy;
		}

		static GameObject CloneTree (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			copy.transform.parent = parent;
			map [original] = copy;
			foreach (Component c in original.components) {
				Component n = c is Transform ? copy.transform : (Component)Activator.CreateInstance (c.GetType ());
				if (n != copy.transform)
					copy.Attach (n);
				map [c] = n;
			}
			foreach (Transform child in original.transform.children)
				CloneTree (child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
				return map.ContainsKey (o) ? map [o] : o;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue (Remap (array.GetValue (i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType ().IsGenericType && typeof(Object).IsAssignableFrom (value.GetType ().GetGenericArguments () [0])) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loaded; } }

		/// <summary>
		/// This stub returns nothing, while Unity returns an AsyncOperation; the new scene loads at
		/// the end of the current Frame.
		/// </summary>
		public static void LoadLevelAsync (int index)
		{
			Engine.pending = index;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Likewise returns nothing here, unlike Unity's AsyncOperation.
		/// </summary>
		public static void LoadSceneAsync (int sceneBuildIndex)
		{
			Engine.pending = sceneBuildIndex;
		}
	}
}
