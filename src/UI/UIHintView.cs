/*
 * Shows downloaded hint text in a scrollable panel for the active stage. Init records the stage
 * id, hides the panel and the editor button, and initializes the downloader with the scene id and
 * the given paths. TextUpdate then fetches the text for a key and assigns it to Text. The Text
 * setter resizes the label and chooses how the scroll view is positioned.
 */
using UnityEngine;
using EscapeSystem;
using System.Collections.Generic;

namespace UI
{
	public class UIHintView : MonoBehaviour
	{
		#region SerializeField

		[SerializeField] UIButton editor_button = null;
		[SerializeField] GameObject body = null;
		[SerializeField] UIScrollView scrollview = null;
		[SerializeField] UIScrollBar scrollbar = null;
		[SerializeField] UICenterOnChild center = null;
		[SerializeField] UILabel textlabel = null;
		[SerializeField] UILabel infolabel = null;
		[SerializeField] HintTextDL hinttextdl = null;

		#endregion

		#region 変数

		protected int stageid = 0;
		protected Dictionary<string, string> datas = new Dictionary<string, string>();

		public bool IsActive{
			get{ return body.activeSelf; }
			set{ 
				body.SetActive (value);
				textlabel.gameObject.SetActive (value);
			}
		}
		public bool IsEditorButton{
			get{ return editor_button.isEnabled; }
			set{ editor_button.isEnabled = value; }
		}

		public string Text{
			get{ return textlabel.text; }
			set{ 
				textlabel.text = value; 
				textlabel.overflowMethod = UILabel.Overflow.ResizeHeight;
				textlabel.ResizeCollider ();

				//Scroll
				if (scrollview.panel.GetViewSize ().y > textlabel.height) {
					center.enabled = true;
					scrollview.contentPivot = UIWidget.Pivot.Center;
					scrollview.ResetPosition ();
					center.Recenter ();
				} else {
					center.enabled = false;
					scrollview.contentPivot = UIWidget.Pivot.Top;
					scrollview.ResetPosition ();
				}
			}
		}

		public string InfoLabel{
			// Returns "None" when no info label is assigned, and in that case the setter does
			// nothing.
			get{ return (infolabel != null) ? infolabel.text : "None"; }
			set{ if(infolabel != null) infolabel.text = value; }
		}

		#endregion

		public void Init(params string[] paths)
		{
			stageid = SceneMerge.GetActiveSceneID ();

			if (IsActive) 
				IsActive = false;

			editor_button.gameObject.SetActive (false);
			hinttextdl.Init (SceneMerge.GetActiveSceneID (), paths);
		}

		public void TextUpdate(string key)
		{
			Debug.Log ("key-------------->" + key);

			Text = hinttextdl.GetData (key);
		}

	}
}
