/*
 * Drives the home screen: Start logs the device's API level to the server, fades the camera in,
 * waits for the fade to end, then either loads the package web view or shows the title and two
 * banners. GameStart and StageSelect share the istap flag, so only the first accepted tap starts
 * OnButton. OnButton hides the escape banner, waits out the button sound, locks the fade and moves
 * to the named scene.
 */
using System.Collections;
using UnityEngine;

public class Home : MonoBehaviour {

	[SerializeField] ActPackage actpackage = null;
	[SerializeField] AdEscapeBaner escape = null;
	[SerializeField] GameObject title = null;
	[SerializeField] GameExtention.SpriteAssetChange spriteloader = null;

	bool istap = false;

	IEnumerator Start () {

		// This single result decides both whether the title is revealed and whether the web view
		// or the banners follow the fade.
		var ispackage = actpackage.EnableDisplay ();

		var postdata = new ActTransmission.PostData ("device_type", PublicMethod.StringBuild ("APILevel", DeviceInfo.GetAndroidAPILevel));
		yield return ActTransmission.DataTransmission.LogToServer (false, postdata);

		CameraFade.SetCameraActive (true);
		CameraFade.IsLoadingTextShow = false;
		if (!CameraFade.IsFadeLock) {
			yield return CameraFade.Trans (0.1f, 0f, ()=>{
				if(!ispackage)
					title.SetActive(true);
			});
		}
		else {
			if(!ispackage)
				title.SetActive(true);
		}

		CameraFade.IsLoadingTextShow = true;
		CameraFade.IsFadeLock = false;

		yield return new WaitWhile (()=>CameraFade.IsActive);

		if (ispackage) {
			actpackage.LoadUniWebView ();
		} else {
			if (AdManager.Instance != null) {
				AdManager.Instance.BannerShow ("上段バナー");
				AdManager.Instance.BannerShow ("下段バナー");
			}
		}
	}

	public void OnActPackageClose(){
		AudioController.Play ("UI_Btn");

		actpackage.Close ();
		escape.Show ();
		title.SetActive (true);
	}

	public void GameStart()
	{
		if (CameraFade.IsActive || istap)
			return;
		
		istap = true;
		StartCoroutine (OnButton("Stage01"));
	}

	public void StageSelect()
	{
		if (CameraFade.IsActive || istap)
			return;

		istap = true;
		StartCoroutine (OnButton("Select"));
	}

	IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
	{
		escape.Hide ();

		var audio = AudioController.Play ("UI_Btn");

		// Waits for the length of the button sound, or 0.2 seconds when Play returns nothing,
		// before starting the scene transition.
		yield return new WaitForSeconds ((audio != null) ? audio.clipLength : 0.2f);

		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (0.25f, scenename);
	}
}
