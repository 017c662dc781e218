/*
 * Holds the bottom bar's arrows, close buttons and joystick, and controls the bar's height and
 * arrow visibility. Callers reach the parts through properties, attach arrow callbacks with
 * SetEvent and fire them with EventExecute.
 */
using System;
using UnityEngine;

namespace UI
{
	public class UIBottombar : GameExtention.BaseObject {

		[Flags]
		public enum ArrowType
		{
			Left = 0x1,
			Right = 0x2,
			/// <summary>
			/// All is Left and Right combined, so IsArrowActive with All updates both arrows.
			/// </summary>
			All = 0x3
		}

		[System.Serializable]
		public class ArrowObj
		{
			[SerializeField] UIBasicSprite _arrow = null;

			public delegate void ArrowEvent(string bgtag);

			ArrowEvent _arrow_event = null;

			public Transform CachedTransform {
				get{ return _arrow.cachedTransform; }
			}

			public void Init()
			{
			}

			public void SetEvent(ArrowEvent callback)
			{
				// A null callback is ignored and leaves any earlier one in place.
				if(callback != null)
					_arrow_event = callback;
			}

			public void EventExecute(string bgtag)
			{
				if(_arrow_event != null)
					_arrow_event (bgtag);
			}

			public void SetActive(bool iscolor, bool value)
			{
				_arrow.SetActive (iscolor, value);
			}
		}

		[SerializeField] ArrowObj left = null;
		[SerializeField] ArrowObj right = null;
		[SerializeField] ButtonObj upclose = null;
		[SerializeField] ButtonObj bgupclose = null;
		[SerializeField] UIJoyStick joystick;

		UIAnchor anchor = null;

		public ArrowObj LeftArrow{
			get{ return left; }
		}
		public ArrowObj RightArrow{
			get{ return right; }
		}
		public ButtonObj UpClose{
			get{ return upclose; }
		}
		public ButtonObj BgUpClose{
			get{ return bgupclose; }
		}

		public UIJoyStick JoyStick{
			get{ return joystick; }
		}

		public float AnchorHeight
		{
			get 
			{
				if (anchor == null)
					anchor = CacheGameObject.GetComponent<UIAnchor> ();
				return anchor.pixelOffset.y;
			}
			set 
			{
				if (anchor == null)
					anchor = CacheGameObject.GetComponent<UIAnchor> ();

				var offset = anchor.pixelOffset;
				offset.y = value;
				anchor.pixelOffset = offset;
				// After the vertical offset changes, the anchor is set to run once and updated
				// right away so the new height takes effect immediately.
				anchor.runOnlyOnce = true;
				anchor.AnchorUpdate ();
			}
		}

		public void Init()
		{
			if (IsActive) 
				IsActive = false;

			JoyStick.Init ();
			UpClose.SetActive (false, false);

		}

		public void IsArrowActive(ArrowType type, bool isactive)
		{
			// Each flag is tested on its own, so a value with both bits set changes both arrows in
			// one call.
			if(type.HasFlag(ArrowType.Left))
				left.SetActive (false,isactive);
			if (type.HasFlag (ArrowType.Right))
				right.SetActive (false, isactive);
		}
	}
}
