/*
 * Keeps the camera behind its target at a set distance and height, easing toward the target's yaw
 * and height each LateUpdate, then looks at the target.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour {

		public Transform target;
		[SerializeField] private float rotationDamping;
		[SerializeField] private float heightDamping;
		[SerializeField] private float distance = 10f;
		[SerializeField] private float height = 5f;

		void Start () {
		}

		void LateUpdate () {
			if (!target) {
				return;
			}

			float targetAngle = target.eulerAngles.y;
			float targetHeight = target.position.y + height;
			float angle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			angle = Mathf.LerpAngle (angle, targetAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, targetHeight, heightDamping * Time.deltaTime);

			Quaternion rotation = Quaternion.Euler (0, angle, 0);

			// The position is rebuilt from the target every frame, so only yaw and height are
			// smoothed. Placement along the ground follows the target exactly.
			transform.position = target.position;
			transform.position -= rotation * Vector3.forward * distance;
			transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);

			transform.LookAt (target);
		}
	}
}
