// Stand-ins for the two Standard Assets scripts of the race: SmoothFollow (the camera keeps behind
// its target looking at it, or in front looking back while back is set) and DepthOfFieldDeprecated
// (an image effect that is only switched on and off).
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		public Transform target;
		public bool back;
		public float distance = 10, height = 5;

		void LateUpdate ()
		{
			if (!target)
				return;
			Vector3 side = back ? target.forward : target.forward * -1;
			transform.position = target.position + side * distance + Vector3.up * height;
			transform.LookAt (target);
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfFieldDeprecated : MonoBehaviour { }
}
