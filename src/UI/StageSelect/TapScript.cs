/*
 * Builds the stage select screen and turns a stage tap into a scene load. UIStageSelect clones its
 * first stage button once for each stage scene. Each UISceneLevel takes its number from its object
 * name and reads its saved flags to set its label, gray filter and option object. A tap on a level
 * or on home calls OnLevelButton, which disables every level's collider, then plays a sound, waits
 * for it and fades to the target scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI.StageSelect{
	public class UISceneLevel : MonoBehaviour
	{
		[SerializeField] UILabel number_label = null;
		[SerializeField] GameObject grayfilter = null;
		[SerializeField] GameObject option = null;

		UIStageSelect manager = null;
		Collider2D coll2d = null;

		GameObject cache_gameobj = null;
		bool istap = false;

		public int Number {
			get;
			private set;
		}

		public bool IsColl2D{
			get{ return coll2d != null && coll2d.enabled == true; } 
			set{ if (coll2d != null) coll2d.enabled = value; }
		}

		public bool IsButton{
			get{ return IsColl2D; }
			set{ 
				IsColl2D = value;
				// A button counts as unlocked when its collider is on, and the gray filter shows
				// only while it is locked.
				grayfilter.SetActive (!value);
			}
		}

		public void Init (UIStageSelect _manager)
		{
			manager = _manager;

			cache_gameobj = this.gameObject;

			if (coll2d == null)
				coll2d = cache_gameobj.GetComponent<Collider2D> ();

			var num = 0;

			// The number comes from the object name, so Stage07 gives 7; a name that fails to
			// parse leaves 0, which OnScene then refuses.
			string numstr = cache_gameobj.name.Replace ("Stage", string.Empty);
			int.TryParse (numstr, out num);
			Number = num;
			number_label.text = Number.ToString ();

			string key = PublicMethod.StringBuild ("ステージ", Number, "_解放");
			var unlock = PlayerPrefs.GetInt (key, 0) == 1;
			IsButton = unlock;

			key = PublicMethod.StringBuild ("ステージ", Number, "_クリア");
			var enable = PlayerPrefs.GetInt (key, 0) == 1;
			option.SetActive (enable);
		}

		public void OnScene()
		{
			if (Number >= 1 && !CameraFade.IsActive && !istap) {

				istap = true;
				manager.OnLevelButton ();

				// Number 5 becomes Stage05, so stage scene names follow that two-digit pattern.
				var scenename = PublicMethod.StringBuild ("Stage",  Number.ToString ("d2"));
				StartCoroutine (OnButton (scenename));
			}
		}

		IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
		{
			if(AdManager.Instance != null)
				AdManager.Instance.RectangleHide (string.Empty);
			
			var audio = AudioController.Play ("UI_Btn");

			// Waits for the click sound's length, or 0.2 seconds when no audio is returned, before
			// locking fades and switching scenes.
			yield return new WaitForSeconds ((audio != null) ? audio.clipLength : 0.2f);

			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (0.25f, scenename);
		}

	}

	public class UIStageSelect : MonoBehaviour {

		[SerializeField]
		GameObject parent = null;
		[SerializeField]
		UISceneLevel stage01 = null;
		[SerializeField]
		GameExtention.SpriteAssetChange spriteloader = null;
		UIGrid button_grid = null;

		List<UISceneLevel> levels = new List<UISceneLevel> ();

		bool istap = false;

		void Awake(){
			button_grid = parent.GetComponent<UIGrid> ();
		}
		IEnumerator Start () {
			if(spriteloader != null)
				spriteloader.SpriteAssetLoad();
			yield return StartCoroutine (Init ());

			CameraFade.IsFadeLock = false;
			if (AdManager.Instance != null) {
				AdManager.Instance.GoodAdShow ();
			}
		}

		IEnumerator Init(){
			// The first stage's unlock flag is written as 1 only when absent, so a saved value is
			// not overwritten.
			if(!PlayerPrefs.HasKey("ステージ1_解放"))
				PlayerPrefs.SetInt ("ステージ1_解放", 1);
			
			stage01.Init (this);
			levels.Add (stage01);

			var count = SceneMerge.StageSceneCount ();
			// Clones start at 2 because stage01 is the first button; each clone is renamed before
			// Init so its number parses, and one frame passes per clone.
			for (int i = 2; i <= count; ++i) {
				var obj = NGUITools.AddChild (parent, stage01.gameObject);
				var level = obj.GetComponent<UISceneLevel> ();
				obj.name = PublicMethod.StringBuild ("Stage",  i.ToString("d2"));
				level.Init (this);
				if (!levels.Contains (level))
					levels.Add (level);
				
				yield return null;
			}

			button_grid.Reposition ();
			yield return null;
		}

		public void OnHome()
		{
			if (CameraFade.IsActive || istap)
				return;

			OnLevelButton ();

			StartCoroutine (IOnButton("Home"));
		}

		public void OnLevelButton()
		{
			istap = true;
			levels.ForEach (level => level.IsColl2D = false);
		}

		IEnumerator IOnButton(string scenename)
		{
			var audio = AudioController.Play ("UI_Btn");

			yield return new WaitForSeconds ((audio != null) ? audio.clipLength : 0.2f); 

			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans (0.25f, scenename);
		}
	}
}
