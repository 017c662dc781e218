/*
 * Turns a held pointer into a two-axis stick value. After Init caches the clamp radius and the UI
 * camera, JoyStickDown starts per-frame tracking in Update. Each frame, Move places the knob
 * sprite at the pointer and pulls it back onto a circle of radius maxradius if it strays farther.
 * It then divides the knob's local position by that radius to get Axis and passes Axis to
 * JoyStickEvent. JoyStickUp and OnDisable stop tracking and recenter the knob.
 */
using UnityEngine;
using GameExtention;

namespace UI
{
	public class UIJoyStick : BaseObject 
	{
		public delegate void JoyStickEventDelegate(Vector2 axis);

		[SerializeField]
		private UIBasicSprite joystick;

		[SerializeField]
		private UIBasicSprite bgsprite;

		private Camera ui_camera;

		private float maxradius;

		private bool istouch;

		[MyRange(0.0f, 1.0f)]
		[SerializeField]
		private float MAX_RADIUS_RATE = 0.35f;

		private bool isinit;

		public Vector2 Axis
		{
			get;
			private set;
		}

		public Transform JoyStickInfo
		{
			get { return joystick.cachedTransform; }
		}

		public Transform JoyStickBgInfo
		{
			get { return bgsprite.cachedTransform; }
		}

		/// <summary>
		/// ジョイスティック情報を送るイベント
		/// </summary>

		public JoyStickEventDelegate JoyStickEvent
		{
			get; set;
		}

		/// <summary>
		/// 無効になった時
		/// </summary>
		void OnDisable()
		{
			istouch = false;

			Axis = Vector2.zero;

			JoyStickInfo.localPosition = Vector3.zero;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			Axis = Vector2.zero;

			// Example: a background 200 units tall with a rate of 0.35 gives a radius of 70.
			maxradius = bgsprite.height * MAX_RADIUS_RATE;

			ui_camera = UICamera.mainCamera;

			isinit = true;

			// Init leaves the stick hidden.
			if(IsActive)
			{
				IsActive = false;
			}
		}

		void Update()
		{
			// Move needs maxradius and ui_camera from Init, so nothing runs before Init.
			if(istouch != true || isinit != true)
			{
				return;
			}

			DisplayConfirmation();

			Move();	
		}

		/// <summary>
		/// ジョイスティックコール
		/// </summary>
		public void JoyStickDown()
		{
			istouch = true;
		}

		public void JoyStickUp()
		{
			istouch = false;

			JoyStickInfo.localPosition = Vector3.zero;
		}

		private void DisplayConfirmation()
		{
			
		}

		/// <summary>
		/// ジョイスティック移動
		/// </summary>
		private void Move()
		{
			if(bgsprite.cachedGameObject.activeSelf == false)
			{
				return;
			}

			Vector3 touchpoint = ui_camera.ScreenToWorldPoint(Input.mousePosition);

			JoyStickInfo.position = touchpoint;

			float radius = Vector3.Distance(Vector3.zero, JoyStickInfo.localPosition);

			// Example with radius 70: a knob at local (140, 0) is placed back at (70, 0) along the
			// same angle, and Axis becomes (1, 0).
			if(radius > maxradius)
			{
				float angle = CalcRadian(Vector3.zero, JoyStickInfo.localPosition);

				Vector3 repos = Vector3.zero;

				repos.x = maxradius * Mathf.Cos(angle);

				repos.y = maxradius * Mathf.Sin(angle);

				JoyStickInfo.localPosition = repos;
			}

			Vector3 result = JoyStickInfo.localPosition;

			result.x = result.x / maxradius;

			result.y = result.y / maxradius;

			Axis = result;

			if(JoyStickEvent != null)
			{
				JoyStickEvent(Axis);
			}
		}

		/// <summary>
		/// 2点間を結ぶ直線の角度
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		private float CalcRadian(Vector3 from, Vector3 to) 
		{
			float dx = to.x - from.x;

			float dy = to.y - from.y;

			float radian = Mathf.Atan2(dy, dx);

			return radian;
		}
	}
}
