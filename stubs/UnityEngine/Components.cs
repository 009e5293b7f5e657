// Stand-in for the Unity components that the scripts call: sound, animation, rigidbody (no
// simulation: AddForce only changes the velocity), cameras, materials, sprites, colliders and wheel
// colliders, whose ground is the collider that the start says the wheel rests on.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
	}

	public class Animator : Behaviour { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		// Taken as an impulse on a unit mass.
		public void AddForce (Vector3 force) { velocity = velocity + force; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, fieldOfView = 60;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go ? go.GetComponent<Camera> () : null;
			}
		}
	}

	public class Material : Object
	{
		public Color color = new Color (1, 1, 1);
	}

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
	}

	public class Sprite : Object { }

	public class Collider : Component { }

	public class Collision
	{
		public Collision (GameObject other) { gameObject = other; }

		public GameObject gameObject { get; private set; }
	}

	public struct WheelHit
	{
		public Collider collider;
	}

	public class WheelCollider : Collider
	{
		// What the wheel rests on; null in the air.
		public Collider ground;

		public bool isGrounded { get { return ground; } }

		public bool GetGroundHit (out WheelHit hit)
		{
			hit = new WheelHit { collider = ground };
			return ground;
		}
	}
}
