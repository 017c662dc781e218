/*
 * Stores a camera pose as a child transform. SetParams reparents this transform and copies the
 * camera's world position, local rotation and FOV.
 */
using UnityEngine;

namespace GameExtention {
	public class CameraOption : MonoBehaviour {
		[SerializeField, HideInInspector]
		private Transform points;

		public Transform Points {
			get {
				if(points == null) {
					points = transform;
				}
				return points;
			}
		}

		[SerializeField, HideInInspector]
		private float fov;
		public float FOV { get { return fov; } }

		public void SetParams(Transform parent, BaseCamera _camera) {

			Points.parent = parent;
			Points.position = _camera.Position;
			Points.localRotation = _camera.LocalRotation;
			fov = _camera.FOV;
			// childCount already includes this object after reparenting, so the first child is
			// named "01" and the tenth "10".
			Points.name = parent.childCount.ToString("d2");

		}
	}
}
