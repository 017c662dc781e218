/*
 * Shows the stage-clear screen and leads from it to another scene. Init takes the stage number
 * from the active scene name. EventStart reports the clear through ActTransmission, stores unlock
 * and clear flags in PlayerPrefs and shows the panel. Each navigation button is guarded by
 * CameraFade and a one-shot istap flag and starts OnButton. OnButton plays the click sound, waits
 * for its length and fades to the target scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace UI
{
	public class UIStageClear : MonoBehaviour, IUIObject
	{
		[SerializeField]
		private GameObject panel;

		[SerializeField]
		private GameObject clearobj;

		private BaseGameManager manager;

		private int stageid;

		private bool istap;

		public bool IsClear
		{
			get { return clearobj.activeSelf; }
			// Setting shows or hides panel and clearobj together; reading checks clearobj alone.
			set 
			{ 
				panel.SetActive(value); 

				clearobj.SetActive(value); 
			}
		}
		
		public void Init(BaseGameManager _manager)
		{
			manager = _manager;

			string numstr = SceneMerge.GetActiveSceneName().Replace("Stage", string.Empty);

			// Example: scene "Stage12" gives "12" and stageid 12; a name that is not a number
			// after the replace leaves stageid at 0.
			int.TryParse(numstr, out stageid);
		}

		/// <summary>
		/// Events the start.
		/// </summary>
		public void EventStart()
		{
			ActTransmission.PostData post = new ActTransmission.PostData("clearstage", stageid);

			StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, post));
			
			// 解放
			string unlockkey = PublicMethod.StringBuild("ステージ", (stageid + 1), "_解放");
			
			// For stage 3, this marks the key built with 4 as unlocked, then the key built with 3
			// as cleared.
			PlayerPrefs.SetInt(unlockkey, 1);

			// クリア
			string clearkey = PublicMethod.StringBuild("ステージ", stageid, "_クリア");
			
			PlayerPrefs.SetInt(clearkey, 1);

			IsClear = true;

			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.BannerHide(string.Empty);
				
				Singleton<AdManager>.Instance.RectangleShow("レクタングル");
			}
		}

		/// <summary>
		/// ホーム画面に戻る
		/// </summary>
		public void OnHome()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}

			istap = true;

			StartCoroutine(OnButton("Home"));
		}

		/// <summary>
		/// ステージセレクト
		/// </summary>
		public void OnSelect()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}

			istap = true;

			StartCoroutine(OnButton("Select"));
		}

		/// <summary>
		/// 再チャレンジ
		/// </summary>
		public void OnRetry()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}

			istap = true;

			StartCoroutine(OnButton(SceneMerge.GetActiveSceneName()));
		}

		/// <summary>
		/// 次のステージに進む
		/// </summary>
		public void OnNext()
		{
			if(CameraFade.IsActive == true || istap == true)
			{
				return;
			}

			istap = true;

			StartCoroutine(OnButton(SceneMerge.NextStageSceneName()));
		}

		/// <summary>
		/// Raises the button event.
		/// </summary>
		IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
		{
			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.RectangleHide(string.Empty);
			}

			AudioObject audio = AudioController.Play("UI_Btn");

			// The transition starts only after the click clip's full length has passed.
			yield return new WaitForSeconds(audio.clipLength);

			CameraFade.IsLoadingTextShow = true;
			
			CameraFade.IsFadeLock = true;
			
			// カメラフェード
			yield return CameraFade.Trans(0.25f, scenename);
		}
	}
}
