/*
 * Runs the top and bottom bars and steps through the background groups with the arrow buttons.
 * Init reads the lowest and highest location IDs from the manager's background object into
 * bgcounts as "Min" and "Max" and adds "Now". Init must run before any arrow handler, since those
 * read the three keys. OnArrow moves "Now" through ArrowAction, which either clamps it and
 * disables the spent arrow (Select mode) or wraps it around (Loop mode). It then activates that
 * background group and passes its name to the delegate set by SetBgMoveDelegate.
 */
using UnityEngine;
using System;
using System.Linq;
using GameExtention;
using System.Collections.Generic;

namespace UI
{
	/// <summary>
	/// バー描画ツール
	/// </summary>
	public class UIToolBar : BaseObject, IUIObject 
	{
		public delegate void BgMoveDelegate(string bgtag);

		// 描画UI (上部バー , 下部バー)
		[SerializeField]
		private UITopbar topbar;

		[SerializeField]
		private UIBottombar bottombar;

		private BaseGameManager manager;

		private BgMoveDelegate bgmove_delegate;

		[SerializeField]
		private ArrowActionType arrowactiontype = ArrowActionType.Loop;

		private Dictionary<string, int> bgcounts = new Dictionary<string, int>();

		/// <summary>
		/// Gets the topbar.
		/// </summary>
		/// <value>The topbar.</value>
		public UITopbar Topbar
		{
			get { return topbar; }
		}

		/// <summary>
		/// Gets the bottombar.
		/// </summary>
		/// <value>The bottombar.</value>
		public UIBottombar Bottombar
		{
			get { return bottombar; }
		}

		/// <summary>
		/// Gets the get arrow action type.
		/// </summary>
		/// <value>The get arrow action type.</value>
		public ArrowActionType GetArrowActionType
		{
			get { return arrowactiontype; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(BaseGameManager _manager)
		{
			manager = _manager;

			bgcounts.Add("Min", manager.GetBgObj.GetLocationMinID());

			bgcounts.Add("Max", manager.GetBgObj.GetLocationMaxID());

			var bglist = manager.GetBgObj.GroupList;

			// If no background group is active, the first one is switched on, so the list must
			// hold at least one group.
			if(bglist.Count(bgobj => bgobj.CacheGameObject.activeSelf == true) == 0)
			{
				bglist[0].CacheGameObject.SetActive(true);
			}

			// "Now" starts at 0 whatever "Min" is.
			bgcounts.Add("Now", 0);

			// 画面サイズが960より大きい場合
			if(Screen.height > 960)
			{
				// 下側の余白を追加する
				bottombar.AnchorHeight += PlayerPrefs.GetFloat("toolpos", 10);
			}
			
			topbar.Init(string.Empty);

			bottombar.Init();

			BottombarActiveSwitch();
		}

		/// <summary>
		/// Bottombars the active switch.
		/// </summary>
		public void BottombarActiveSwitch()
		{
			if(arrowactiontype == ArrowActionType.Select)
			{
				// Example: Min 0, Max 3 and Now 0 show only the right arrow; in Loop mode both
				// arrows always show.
				bool isleft = bgcounts["Now"] > bgcounts["Min"];

				bool isright = bgcounts["Now"] < bgcounts["Max"];

				bottombar.IsArrowActive(UIBottombar.ArrowType.Left, isleft);

				bottombar.IsArrowActive(UIBottombar.ArrowType.Right, isright);
			}
			else
			{
				bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
			}
		}

		/// <summary>
		/// 自身のツールバー描画
		/// </summary>
		/// <param name="isactive">If set to <c>true</c> isactive.</param>
		public void IsToolBarActive(ToolBarType type, bool isactive)
		{
			// The flags are checked separately, so a value holding both updates both bars;
			// touching the top bar also calls IconShow, for showing and hiding alike.
			if(type.HasFlag(ToolBarType.Top))
			{
				topbar.IsActive = isactive;

				if(Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.IconShow();
				}
			}

			if(type.HasFlag(ToolBarType.Bottom))
			{
				bottombar.IsActive = isactive;
			}
		}

		/// <summary>
		/// ホームボタン
		/// </summary>
		public void OnHome()
		{
			topbar.Home.EventExecute();
		}

		/// <summary>
		/// ステージ選択ボタン
		/// </summary>
		public void OnSelect()
		{
			topbar.Select.EventExecute();
		}

		/// <summary>
		/// 左右の矢印
		/// </summary>
		/// <param name="arrowobj">Arrowobj.</param>
		public void OnArrow(Transform arrowobj)
		{
			AudioController.Play("UI_Btn_Arrow");

			// The tapped arrow is identified by comparing its transform with each arrow's cached
			// transform.
			if(arrowobj == bottombar.LeftArrow.CachedTransform)
			{
				// 背景のMinとMaxの値を計算する
				ArrowAction(false);

				// The tag is read after ArrowAction, so it names the background at the new index.
				string tag = manager.GetBgObj.GetStageTag(bgcounts["Now"]);

				bottombar.LeftArrow.EventExecute(tag);
			}
			else if(arrowobj == bottombar.RightArrow.CachedTransform)
			{
				// 背景のMinとMaxの値を計算する
				ArrowAction(true);

				string tag = manager.GetBgObj.GetStageTag(bgcounts["Now"]);

				bottombar.RightArrow.EventExecute(tag);
			}

			// This runs even when arrowobj matches neither arrow, which reactivates the current
			// group.
			manager.GetBgObj.EventGroupActive(bgcounts["Now"]);

			if(bgmove_delegate != null)
			{
				bgmove_delegate(manager.GetBgObj.GetBgName);
			}
		}

		/// <summary>
		/// 矢印移動デリゲート
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetBgMoveDelegate(BgMoveDelegate callback)
		{
			bgmove_delegate = callback;
		}
				
		/// <summary>
		/// 上画面を閉じるボタン
		/// </summary>
		public void OnUpClose()
		{
			AudioController.Play("Item_Up_Close");

			bottombar.UpClose.EventExecute();
		}

		/// <summary>
		/// Arrows the action.
		/// </summary>
		private void ArrowAction(bool normal)
		{
			UIBottombar.ArrowType opposite;

			UIBottombar.ArrowType other;
		
			if(normal == true)
			{
				bgcounts["Now"]++;
			}
			else
			{
				bgcounts["Now"]--;
			}
			
			// In Select mode, the arrow opposite the move is always re-enabled, and reaching the
			// end clamps the index. Example with Max 3: Now 2 plus right gives 3, which is >= Max,
			// so Now stays 3 and the right arrow is disabled.
			if(arrowactiontype == ArrowActionType.Select)
			{
				opposite = normal == false ? UIBottombar.ArrowType.Right : UIBottombar.ArrowType.Left;

				other = normal == false ? UIBottombar.ArrowType.Left : UIBottombar.ArrowType.Right;

				bottombar.IsArrowActive(opposite, true);

				if(normal == true)
				{
					if(bgcounts["Now"] >= bgcounts["Max"])
					{
						bgcounts["Now"] = bgcounts["Max"];

						bottombar.IsArrowActive(other, false);
					}
				}
				else
				{
					if(bgcounts["Now"] <= bgcounts["Min"])
					{
						bgcounts["Now"] = bgcounts["Min"];

						bottombar.IsArrowActive(other, false);
					}
				}
			}
			else
			{
				// Loop mode lets Now equal Max and wraps only past it. Example with Min 0 and Max
				// 3: Now 3 plus right gives 4, which becomes 0; Now 0 plus left gives -1, which
				// becomes 3.
				if(normal == true)
				{
					if(bgcounts["Now"] > bgcounts["Max"])
					{
						bgcounts["Now"] = bgcounts["Min"];
					}
				}
				else
				{
					if(bgcounts["Now"] < bgcounts["Min"])
					{
						bgcounts["Now"] = bgcounts["Max"];
					}
				}
			}	
		}

		/// <summary>
		/// Joyスティック可否
		/// </summary>
		/// <param name="isactive">If set to <c>true</c> isactive.</param>
		public void JoyStickActive(bool isactive)
		{
			Bottombar.JoyStick.IsActive = isactive;
		}

		/// <summary>
		/// 上画面を閉じるボタンの可否
		/// </summary>
		/// <param name="isactive">If set to <c>true</c> isactive.</param>
		public void SetBgUpActive(bool isactive)
		{
			Bottombar.BgUpClose.SetActive(false, isactive);
		}

		/// <summary>
		/// BGの上画面を閉じる
		/// </summary>
		public void OnBgUpClose()
		{
			AudioController.Play("Item_Up_Close");

			Bottombar.BgUpClose.EventExecute();
			
			// Arrow visibility is reapplied from the current index after the close callback runs.
			BottombarActiveSwitch();
		}

		/// <summary>
		/// 上画面を閉じるボタンのイベント
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetBgUpCloseEvent(EventDelegate.Callback callback)
		{
			Bottombar.BgUpClose.SetEvent(callback);
		}

		/// <summary>
		/// ロケーション名のセット
		/// </summary>
		/// <param name="bgname">Bgname.</param>
		public void SetLocation(string bgname)
		{
			topbar.BgNameLabel = bgname;
		}
	}
}
