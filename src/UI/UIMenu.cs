/*
 * Drives the in-game menu panel and its hint and answer view. Init stores the game manager and
 * must run before the handlers, which read it. OnMenu opens the panel, sets collision flags on the
 * manager's background and, when it is open, on the upper screen, and swaps the banner for a
 * rectangle ad. OnBack unwinds one level at a time: from the answer back to the hint, from the
 * hint back to the menu buttons, and then it closes the menu itself. The button handlers ignore
 * input while CameraFade is active. Home, select, hint, answer and the closing step of OnBack run
 * the ButtonObj callback set through the matching Set...Event method.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace UI
{
	public class UIMenu : MonoBehaviour, IUIObject
	{
		[SerializeField]
		private GameObject body;

		[SerializeField]
		private Button button;

		[SerializeField]
		private UILabel hintlabel;
		
		[SerializeField]
		private UILabel infolabel;
		
		[SerializeField]
		private UILabel stagenumber_label;

		[SerializeField]
		private UIHintView hintview;

		/// <summary>
		/// TextAssetのリストパス
		/// ステージidではないのでご注意ください。
		/// </summary>
		[SerializeField]
		private List<string> dltextpaths;

		// ボタンオブジェクト
		[System.Serializable]
		private struct Button
		{
			public ButtonObj home;

			public ButtonObj stageselect;

			public ButtonObj back;

			public ButtonObj hint;

			public ButtonObj answer;
		}

		private BaseGameManager manager;

		/// <summary>
		/// Reads false and ignores writes when body is unassigned, so the panel's visibility is
		/// exactly body's active state.
		/// </summary>
		public bool IsActive
		{
			get { return body != null && body.activeSelf; }
			set { if(body != null) { body.SetActive(value); } }
		}

		public bool IsAnswer
		{
			get;
			private set;
		}

		/// <summary>
		/// Set by the first home or select tap and cleared nowhere in this class, so after one of
		/// those taps both OnHome and OnSelect return at once.
		/// </summary>
		private bool istap;

		private int stageid = 1;

		private string hinttag;

		private string answertag;

		// 基本情報の初期化 / ボタン情報の初期化 / Textの初期化
		public void Init(BaseGameManager _manager)
		{
			manager = _manager;

			if(IsActive == true)
			{
				IsActive = false;
			}

			// The stage label is copied from the top bar's StageNumberLabel, so it holds whatever
			// that bar shows when Init runs.
			stagenumber_label.text = manager.GetUIManager.ToolBar.Topbar.StageNumberLabel;

			IsAnswer = false;

			stageid = SceneMerge.GetActiveSceneID();

			hinttag = PublicMethod.StringBuild("hint");

			answertag = PublicMethod.StringBuild("answer");

			hintview.Init(dltextpaths.ToArray());
		}
		
		/// <summary>
		/// Text情報更新
		/// </summary>
		public void TextUpDate()
		{
		}
		
		/// <summary>
		/// メニュー表示
		/// </summary>
		public void OnMenu()
		{
			if(CameraFade.IsActive == true)
			{
				return;
			}

			AudioController.Play("UI_Btn");

			IsActive = true;

			manager.GetBgObj.IsColl = true;

			if(manager.GetUpScreen.IsActive == true)
			{
				manager.GetUpScreen.IsColl = true;
			}
			
			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.RectangleShow("レクタングル");

				Singleton<AdManager>.Instance.BannerHide(string.Empty);
			}
		}
		
		// メニュー非表示
		public void OnBack()
		{
			if(CameraFade.IsActive == true)
			{
				return;
			}

			AudioController.Play("UI_Btn");

			// With the hint view hidden, back closes the menu. The background's collision flag is
			// cleared only when the upper screen is not up, and the upper screen's flag is
			// cleared. Then the back callback runs and the banners return in place of the
			// rectangle ad.
			if(hintview.IsActive == false)
			{
				IsActive = false;

				if(manager.GetUpScreen.IsUp == false)
				{
					manager.GetBgObj.IsColl = false;
				}

				if(manager.GetUpScreen.IsColl == true)
				{
					manager.GetUpScreen.IsColl = false;
				}
				
				if(button.back != null)
				{
					button.back.EventExecute();
				}

				if(Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.BannerShow("上段バナー");

					Singleton<AdManager>.Instance.BannerShow("下段バナー");

					Singleton<AdManager>.Instance.RectangleHide("レクタングル");
				}
			}
			else
			{
				// While the hint is showing, this hides the view, restores the three buttons that
				// OnHint hid and brings the rectangle ad back.
				if(IsAnswer == false)
				{
					hintview.IsActive = false;

					button.home.SetActive(false, true);

					button.stageselect.SetActive(false, true);

					button.hint.SetActive(false, true);

					if(Singleton<AdManager>.Instance != null)
					{
						Singleton<AdManager>.Instance.RectangleShow("レクタングル");
					}
				}
				else
				{
					// While the answer is showing, this steps back to the hint text and restores
					// the answer button that OnAnswer hid.
					IsAnswer = false;

					hintview.InfoLabel = "ヒント";

					hintview.TextUpdate(hinttag);

					button.answer.SetActive(false, true);
				}
			}
		}
		// ホームボタン
		public void OnHome()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}

			istap = true;

			if(button.home != null)
			{
				button.home.EventExecute();
			}
		}
		
		// ステージ選択ボタン
		public void OnSelect()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}
			
			istap = true;

			if(button.stageselect != null)
			{
				button.stageselect.EventExecute();
			}
		}

		// ヒントボタン
		public void OnHint()
		{
			if(CameraFade.IsActive == true)
			{
				return;
			}

			AudioController.Play("UI_Btn");

			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.RectangleHide("レクタングル");
			}

			// Hides the home, select and hint buttons while the hint view is up; OnBack shows them
			// again.
			button.home.SetActive(false, false);

			button.stageselect.SetActive(false, false);

			button.hint.SetActive(false, false);

			hintview.InfoLabel = "ヒント";

			hintview.TextUpdate(hinttag);

			hintview.IsActive = true;

			if(button.hint != null)
			{
				button.hint.EventExecute();
			}
		}

		// 答えボタン
		public void OnAnswer()
		{
			if(CameraFade.IsActive == true)
			{
				return;
			}

			AudioController.Play("UI_Btn");

			// IsAnswer tells OnBack that the next back press returns to the hint rather than
			// closing the view.
			IsAnswer = true;

			hintview.InfoLabel = "答え";
			
			hintview.TextUpdate(answertag);

			button.answer.SetActive(false, false);

			if(button.answer != null)
			{
				button.answer.EventExecute();
			}
		}

		/// <summary>
		/// とじるボタンイベント
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetBackEvent(EventDelegate.Callback callback)
		{
			if(button.back != null)
			{
				button.back.SetEvent(callback);
			}
		}

		/// <summary>
		/// home to be event.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetHomeEvent(EventDelegate.Callback callback)
		{
			if(button.home != null)
			{
				button.home.SetEvent(callback);
			}
		}

		/// <summary>
		/// stage select to be event
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetSelectEvent(EventDelegate.Callback callback)
		{
			if(button.stageselect != null)
			{
				button.stageselect.SetEvent(callback);
			}
		}

		/// <summary>
		/// hint to be event.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetHintEvent(EventDelegate.Callback callback)
		{
			if(button.hint != null)
			{
				button.hint.SetEvent(callback);
			}
		}

		/// <summary>
		/// answer to be event.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetAnswerEvent(EventDelegate.Callback callback)
		{
			if(button.answer != null)
			{
				button.answer.SetEvent(callback);
			}
		}
	}
}
