// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform, with only the members that the game's scripts and the start use. World values only:
// a child does not follow its parent. No rendering and no physics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public virtual string name { get; set; }

		// False once destroyed, as `if (!target)` expects.
		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, because any other Object fails the cast with
			// InvalidCastException, while Unity's Instantiate also accepts a component and clones
			// its GameObject.
			return Engine.Clone ((GameObject)original, position, rotation);
		}

		/// <summary>
		/// Destruction happens at once here, so the object leaves the scene and tests false right
		/// after the call, whereas Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy (Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) {
				go.transform.parent = null;
				go.Kill ();
				Engine.scene.RemoveAll (g => g.destroyed);
			} else {
				Component c = (Component)o;
				c.gameObject.components.Remove (c);
				c.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, inScene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
			inScene = true;
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
			if (value)
				Engine.WakeTree (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			if (c is MonoBehaviour)
				Engine.WakeTree (this);
			return c;
		}

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add (c);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> found = new List<T> ();
			foreach (Component c in components)
				if (c is T)
					found.Add ((T)(object)c);
			return found.ToArray ();
		}

		// Active objects only, as Unity's default.
		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			Collect (found);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found)
		{
			if (!activeInHierarchy)
				return;
			found.AddRange (GetComponents<T> ());
			foreach (Transform child in transform.children)
				child.gameObject.Collect (found);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.scene.Find (g => g.tag == tag && g.activeInHierarchy);
		}

		// Calls the method of that name on every script of this object, as the physics contacts do.
		public void SendMessage (string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ())
				received |= Engine.Call (b, methodName, value);
			if (!received)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		internal void Kill ()
		{
			destroyed = true;
			inScene = false;
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Kill ();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> ()
		{
			return go.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.InvokeRepeating (this, methodName, time, repeatRate);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (i => i.owner == this && i.name == methodName);
		}

		// Runs the routine to its first yield at once, as Unity does.
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step (new Engine.Routine { owner = this, body = routine });
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void Rotate (Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler (eulers);
		}

		public void LookAt (Transform target)
		{
			Vector3 to = target.position - position;
			if (to.magnitude > 0)
				rotation = Quaternion.LookRotation (to);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			// Unity's InverseTransformPoint also divides by the scale, but this stub ignores
			// localScale.
			return Quaternion.Inverse (rotation) * (point - position);
		}
	}
}
