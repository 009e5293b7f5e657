/*
 * Animates a garage scene. Start begins three InvokeRepeating loops at 0.1 s intervals: one turns
 * the dish 0.8 degrees about Y per tick while round is true, and the other two swing each light
 * between two target rotations. Each Up method eases its light toward the target at index 0; once
 * the rotations compare equal, it cancels itself and starts the matching Down method, which eases
 * toward index 1 and then switches back.
 */
using UnityEngine;


public class GarageController : MonoBehaviour {

	public static GarageController GC;
	public GameObject[] lights;
	public GameObject[] lightOnePos;
	public GameObject[] lightTwoPos;
	public GameObject Dish;
	public bool round = true;



	void Awake()
	{

		GC = this;

	}
	void Start()
	{
		InvokeRepeating ("LightOneUp", .01f, 0.1f);
		InvokeRepeating ("LightTwoUp", .01f, 0.1f);
		InvokeRepeating ("RotateDish", .01f, 0.1f);
	
	
	}

	void RotateDish()
	{
		if (round) {

			Dish.transform.Rotate (new Vector3 (0, .8f, 0));


		}

	}
	void LightOneUp()
	{


		if (lights [0].transform.rotation != lightOnePos [0].transform.rotation) {
			// Time.deltaTime here is the current frame's delta, not the 0.1 s interval, so at 60
			// fps each tick covers about 3% of the remaining angle. Unity's quaternion comparison
			// tolerates tiny differences, so this easing eventually counts as arrived.
			lights [0].transform.rotation = Quaternion.Lerp (lights [0].transform.rotation, lightOnePos [0].transform.rotation, Time.deltaTime * 2);

		} else {
			CancelInvoke ("LightOneUp");
			InvokeRepeating ("LightOneDown", .01f, 0.1f);

		
		}


	}

	void LightOneDown()
	{


		if (lights [0].transform.rotation != lightOnePos [1].transform.rotation) {
			lights [0].transform.rotation = Quaternion.Lerp (lights [0].transform.rotation, lightOnePos [1].transform.rotation, Time.deltaTime * 2);

		} else {
			CancelInvoke ("LightOneDown");
			InvokeRepeating ("LightOneUp", .01f, 0.1f);


		}


	}



	void LightTwoUp()
	{

		if (lights [1].transform.rotation != lightTwoPos [0].transform.rotation) {
			lights [1].transform.rotation = Quaternion.Lerp (lights [1].transform.rotation, lightTwoPos [0].transform.rotation, Time.deltaTime * 2);

		} else {
			CancelInvoke ("LightTwoUp");
			InvokeRepeating ("LightTwoDown", .01f, 0.1f);


		}
	

	}

	void LightTwoDown()
	{


		if (lights [1].transform.rotation != lightTwoPos [1].transform.rotation) {
			lights [1].transform.rotation = Quaternion.Lerp (lights [1].transform.rotation, lightTwoPos [1].transform.rotation, Time.deltaTime * 2);

		} else {
			CancelInvoke ("LightTwoDown");
			InvokeRepeating ("LightTwoUp", .01f, 0.1f);


		}


		
	}
}
