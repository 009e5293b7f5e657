/*
 * Keeps this object above a target. Update picks up the object tagged "Player" while target is
 * unset. LateUpdate runs after movement and copies the target's yaw and x/z position at a fixed
 * height when the follow flags are set.
 */
using UnityEngine;

namespace RGSK
{
    public class MinimapFollowTarget : MonoBehaviour
    {
        public Transform target;
        public bool followPosition;
        public bool followRotation;
        public float height = 100;

        void Update()
        {
            if (!target && GameObject.FindGameObjectWithTag("Player"))
                target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        void LateUpdate()
        {
            if (!target)
                return;

            if (followRotation)
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, target.eulerAngles.y, transform.eulerAngles.z);

            if (followPosition)
                transform.position = new Vector3(target.position.x, height, target.position.z);
        }
    }
}
