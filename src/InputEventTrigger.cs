/*
 * Turns touch input into button events on scene objects. Each frame InputUpdate runs UpdateButton,
 * which stops if the first touch lands on a UI-layer 2D collider. Otherwise it projects every
 * touch through the background camera and then the up camera. A hit resolves to a transform whose
 * IObjEvent receives ButtonDown, ButtonMove, ButtonUp or ButtonMoved according to the touch phase.
 * The fields istapdown, istapup, isdrag and pre_dragevent carry this state across frames, and Init
 * must run first to supply the manager and cameras.
 */
using System;
using System.Collections;
using UnityEngine;
using EscapeSystem;

public class InputEventTrigger : MonoBehaviour {

	public enum TapEffectActive
	{
		OFF,
		ON
	}
	public enum TapEffectTiming
	{
		Down,
		Release
	}

	/// <summary>
	/// Each mask is compared for equality with the hit object's single layer bit, so it matches
	/// only when it holds exactly that one layer; for layer 8 the value has to be 256.
	/// </summary>
	[SerializeField] LayerMask bgobjlayers = 0;
	[SerializeField] LayerMask upobjlayers = 0;
	[SerializeField] TapEffectActive tapeffectactive = TapEffectActive.OFF;
	[SerializeField] TapEffectTiming tapeffecttiming = TapEffectTiming.Down;
	[SerializeField] GameObject tapprefab = null;

	BaseGameManager manager = null;
	IObjEvent pre_dragevent =null;

	BgCamera bgcamera = null;
	UpCamera upcamera = null;
	Camera ui_camera = null;

	bool istapdown = false;
	bool istapup = false;
	bool isdrag = false;

	public static Vector3 BgTapPoint {
		get;
		private set;
	}
	public static Vector3 UpTapPoint {
		get;
		private set;
	}
	public static Vector3 UITapPoint {
		get;
		private set;
	}

	public void Init(BaseGameManager _manager)
	{
		manager = _manager;
		istapdown = false;
		istapup = false;

		bgcamera = manager.GetCameraCon.GetBgCamera;
		upcamera = manager.GetCameraCon.GetUpCamera;
		ui_camera = manager.GetUIManager.GetUICamera.cachedCamera;

		if (tapeffectactive == TapEffectActive.ON) {
			if (gameObject.GetComponent<ObjectPool> () == null)
				gameObject.AddComponent<ObjectPool> ();
			ObjectPool.PoolCheck ();
		}
	}

	public void InputUpdate()
	{
		UpdateButton ();

	}

	public void TapEffect(TapEffectTiming timing, Vector3 tappoint)
	{
		// Spawns the prefab only when the effect is on and the caller's timing equals the
		// configured one, so a Down-timed effect ignores release calls.
		if (tapeffectactive == TapEffectActive.ON && tapeffecttiming == timing && tapprefab != null) {
			var newobj = ObjectPool.GetGameObject (tapprefab).transform;
			newobj.position = tappoint;
		}
	}

	public bool IsUIObject()
	{
		var setcount = Input.touches.Length;
		if (setcount == 0) {
			return false;
		} else {
			var i = 0;
			// The loop breaks after its first pass, so only touch 0 sets UITapPoint; with no
			// touches the method returns false before any physics query.
			while (i < setcount) {
				var touch = Input.GetTouch (i);
				UITapPoint = ui_camera.ScreenToWorldPoint (touch.position);
				break;
			}
		}
		var coll = Physics2D.OverlapPoint (UITapPoint);
		// The layer is compared by name, so a hit counts as UI only when its layer is named
		// exactly UI.
		if (coll != null && LayerMask.LayerToName (coll.gameObject.layer) == "UI")
			return true;

		return false;
	}

	private void UpdateButton()
	{
		// A touch on UI blocks both the background and up-screen passes for this frame; the
		// background pass runs before the up screen.
		if (IsUIObject ())
			return;

		DeviceTapBg ();
		DeviceTapUp ();
	}

	private void DeviceTapBg()
	{
		if (manager.GetBgObj.IsColl) 
			return;

		var setcount = Input.touches.Length;
		if (Input.touches.Length == 0) {
			return;
		} else {
			// Touches are handled in order, so BgTapPoint ends up holding the last touch's world
			// position.
			for (int i = 0; i < setcount; ++i) {
				Touch touch = Input.GetTouch (i);
				BgTapPoint = bgcamera.ScreenToWorldPoint (touch.position);

				DeviceTap2D (BgTapPoint, touch, bgobjlayers);
			}
		}
	}

	private void DeviceTapUp()
	{
		if (!upcamera.IsActive || manager.GetUpScreen.IsColl)
			return;
		
		var setcount = Input.touches.Length;
		if (Input.touches.Length == 0) {
		} else {
			for (int i = 0; i < setcount; ++i) {
				Touch touch = Input.GetTouch (i);
				UpTapPoint = upcamera.ScreenToWorldPoint (touch.position);

				if (upcamera.cameratype == UpCamera.CameraType.Camera3D) {
					DeviceTap3D (touch);
				} else {
					DeviceTap2D (UpTapPoint, touch, upobjlayers);
				}
			}
		}
	}
		
	private void MouseTap2D(Vector2 point, LayerMask hitedlayer)
	{
		var collider = Physics2D.OverlapPoint (point);
		if (collider != null) {
			RaycastHit2D ray = Physics2D.Raycast (point, -Vector2.up, Mathf.Infinity);

			var obj = ray.collider.gameObject;
			int nextLayer = 1 << obj.layer;

			if (nextLayer == hitedlayer.value) {
				if (Input.GetMouseButtonDown (0)) {
					ButtonDown (ray.transform);
				}

				else if (Input.GetMouseButton (0)) {
					ButtonMove (ray.transform);
				}

				else if (Input.GetMouseButtonUp (0)) {
					ButtonUp (ray.transform);
				}
			} else {
				ButtonMoved ();
			}
		} else {
			ButtonMoved ();
		}
	}

	private void MouseTap3D(Vector3 point)
	{
		RaycastHit hit;
		Ray ray = upcamera.ScreenPointToRay (point);
		bool isRayHit = Physics.Raycast (ray, out hit, Mathf.Infinity);

		if (isRayHit) {
			var obj = hit.transform.gameObject;
			int nextLayer = 1 << obj.layer;

			if (nextLayer == upobjlayers.value) {
				if (Input.GetMouseButtonDown (0)) {
					ButtonDown (hit.transform);
				}

				else if (Input.GetMouseButton (0)) {
					ButtonMove (hit.transform);
				}

				else if (Input.GetMouseButtonUp (0)) {
					ButtonUp (hit.transform);
				}
			} else {
				ButtonMoved ();
			}
		} else {
			ButtonMoved ();
		}
	}

	private void DeviceTap2D(Vector3 point, Touch touch, LayerMask hitedlayer)
	{
		var collider = Physics2D.OverlapPoint (point);
		if (collider != null) { 
			// OverlapPoint only gates the work; the object that receives the event is the first
			// hit of a downward ray cast from the same point.
			RaycastHit2D ray = Physics2D.Raycast (point, -Vector2.up, Mathf.Infinity);

			var obj = ray.collider.gameObject;
			int nextLayer = 1 << obj.layer;

			if (nextLayer == hitedlayer.value) {
				// Stationary and Canceled phases send nothing, while a miss or a hit on another
				// layer ends any drag through ButtonMoved.
				if (touch.phase == TouchPhase.Began) {
					ButtonDown (ray.transform);
				}

				else if (touch.phase == TouchPhase.Moved) {
					ButtonMove (ray.transform);
				}

				else if (touch.phase == TouchPhase.Ended) {
					ButtonUp (ray.transform);
				}
			} else {
				ButtonMoved ();
			}
		} else {
			ButtonMoved ();
		}
	}

	private void DeviceTap3D(Touch touch)
	{
		RaycastHit hit;
		Ray ray = upcamera.ScreenPointToRay (touch.position);
		bool isRayHit = Physics.Raycast (ray, out hit, Mathf.Infinity);

		if (isRayHit) {
			var obj = hit.transform.gameObject;
			int nextLayer = 1 << obj.layer;

			if (nextLayer == upobjlayers.value) {
				if (touch.phase == TouchPhase.Began) {
					ButtonDown (hit.transform);
				}

				else if (touch.phase == TouchPhase.Moved) {
					ButtonMove (hit.transform);
				}

				else if (touch.phase == TouchPhase.Ended) {
					ButtonUp (hit.transform);
				}
			} else {
				ButtonMoved ();
			}
		} else {
			ButtonMoved ();
		}
	}

	private void ButtonDown(Transform other)
	{
		// Either flag blocks both presses and releases, so after a BG object is tapped, later
		// presses and releases are ignored until the coroutine clears the flag.
		if (istapup || istapdown)
			return;

		TapEffect (TapEffectTiming.Down, other.position);
		var findobj = other.gameObject.GetComponent<IObjEvent> ();
		if (findobj != null) {
			// Only objects of type BG set the lock; other objects get ButtonDown without delaying
			// later taps.
			if(findobj.type == IObjEvent.Type.BG)
				istapdown = true;
			findobj.ButtonDown ();
		}

		if(istapdown)
			StartCoroutine(IDownDetection());
	}

	IEnumerator IDownDetection(){
		// The wait is ten times the frame time read when the coroutine starts, for example 0.16
		// seconds at 0.016 seconds per frame.
		yield return new WaitForSeconds (Time.deltaTime * 10);
		istapdown = false;
	}

	private void ButtonUp(Transform other)
	{
		if (istapup || istapdown)
			return;

		TapEffect (TapEffectTiming.Release, other.position);
		var findobj = other.gameObject.GetComponent<IObjEvent> ();
		if (findobj != null) {
			if(findobj.type == IObjEvent.Type.BG)
				istapup = true;
			findobj.ButtonUp ();
		}

		if(istapup)
			StartCoroutine(IUpDetection());
	}

	IEnumerator IUpDetection(){
		yield return new WaitForSeconds (Time.deltaTime * 10);
		istapup = false;
	}

	private void ButtonMove(Transform other)
	{
		var findobj = other.gameObject.GetComponent<IObjEvent> ();
		if (findobj != null) {
			// Moving onto a different object first sends ButtonMoved to the previous one, so only
			// one object is tracked as dragged at a time.
			if (pre_dragevent == null)
				pre_dragevent = findobj;
			else {
				if (pre_dragevent != findobj) {
					pre_dragevent.ButtonMoved ();
					pre_dragevent = findobj;
				}
			}
			isdrag = true;
			findobj.ButtonMove ();
		}
	}

	private void ButtonMoved()
	{
		// Does nothing unless a drag is in progress, so misses outside a drag send no events;
		// after notifying, both drag fields are cleared.
		if (isdrag) {
			if (pre_dragevent != null) {
				isdrag = false;
				pre_dragevent.ButtonMoved ();
				pre_dragevent = null;
			}
		}
	}

}
