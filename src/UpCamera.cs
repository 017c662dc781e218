/*
 * Camera that Init switches off if active; cameratype marks it 2D or 3D.
 */
using UnityEngine;

public class UpCamera : BaseCamera
{
	[HideInInspector]
	public CameraType cameratype;

	public void Init() {
		if(this.IsActive) {
			this.IsActive = false;
		}
	}

	public enum CameraType {
		Camera2D,
		Camera3D,
	}
}
