/*
 * Fills in the top toolbar. Init reads the active scene ID and writes it to the stage number
 * label, plain or zero-padded to two digits, then sets the background name label and refreshes the
 * stage label base's anchors. Home and Select expose the button pairs so other code can attach
 * events. The label properties read as empty and ignore writes when their label is unassigned.
 */
using UnityEngine;
using GameExtention;

namespace UI
{
	/// <summary>
	/// 上部ツールバー
	/// </summary>
	public class UITopbar : BaseObject
	{
		[SerializeField]
		private UILabel stagenumber_label;

		[SerializeField]
		private ButtonObj home_button;

		[SerializeField]
		private ButtonObj select_button;

		[SerializeField]
		private UI2DSprite stagelabel_base;

		[SerializeField]
		private UILabel bgname_label;

		[SerializeField]
		private GameObject itembox_obj;

		/// <summary>
		/// When true, the stage number is written unpadded. Otherwise "d2" pads it, so scene 7
		/// shows as "07" while 12 stays "12".
		/// </summary>
		[SerializeField]
		private bool is1digit;

		/// <summary>
		/// Gets the home.
		/// </summary>
		/// <value>The home.</value>
		public ButtonObj Home
		{
			get { return home_button; }
		}

		/// <summary>
		/// Gets the select.
		/// </summary>
		/// <value>The select.</value>
		public ButtonObj Select
		{
			get { return select_button; }
		}

		public string StageNumberLabel
		{
			get 
			{ 
				string result = string.Empty;
				
				if(stagenumber_label != null)
				{
					result = stagenumber_label.text;
				}
				
				return result;
			}

			private set 
			{
				if(stagenumber_label != null)
				{
					stagenumber_label.text = value; 
				}
			} 
		}

		public string BgNameLabel
		{
			get 
			{ 
				string result = string.Empty;

				if(bgname_label != null)
				{
					result = bgname_label.text;
				}

				return result;
			}

			set 
			{
				if(bgname_label != null)
				{
					bgname_label.text = value; 
				}
			} 
		}

		/// <summary>
		/// Gets the get item box object.
		/// </summary>
		/// <value>The get item box object.</value>
		public GameObject GetItemBoxObj
		{
			get { return itembox_obj; }
		}

		public void Init(string bgname)
		{
			int num = SceneMerge.GetActiveSceneID();

			if(is1digit == true)
			{
				StageNumberLabel = num.ToString();
			}
			else
			{
				StageNumberLabel = num.ToString("d2");
			}

			BgNameLabel = bgname;

			if(stagelabel_base != null)
			{
				// This runs after both labels are set, so the anchors are recomputed against the
				// new text.
				stagelabel_base.UpdateAnchors();
			}
		}
	}
}
