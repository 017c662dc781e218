/*
 * Sets the attached camera's field of view once at start, in proportion to screen height: 115 at
 * 960 pixels high, 57.5 at 480.
 */
using UnityEngine;

//画面のサイズに応じでカメラのFOVを調節します
[ExecuteInEditMode]
public class CameraFOV : MonoBehaviour {
	[SerializeField, HideInInspector]
	private Camera viewcamera;
	private float def_fov = 115f;

	void OnEnable() {
		if(viewcamera == null) {
			viewcamera = gameObject.GetComponent<Camera>();
		}
	}
	void Start() {
		UpdateFOV();
	}
	void UpdateFOV() {
		if(viewcamera == null) {
			return;
		}
		viewcamera.fieldOfView = def_fov / (960f / Screen.height);
	}
}
