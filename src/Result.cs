/*
 * Handles the result screen's buttons. Start clears the fade lock left by the previous scene. The
 * review buttons store the player's choice under a PlayerPrefs key, then either open the stored
 * review URL or return home. Home and Select pass a shared istap guard into OnButton, which waits
 * for the button sound, locks the fade and moves to the named scene.
 */
using System.Collections;
using UnityEngine;

public class Result : MonoBehaviour {

	[SerializeField] GameObject review_buttons = null;

	bool istap = false;

	IEnumerator Start () {
		CameraFade.IsFadeLock = false;
		yield return new WaitWhile (()=>CameraFade.IsActive);
	}

	public void OnReview()
	{
		PlayerPrefs.SetInt ("レビュー", (int)ReviewType.Review);

		AdManager.IsExclusion = true;
		review_buttons.SetActive (false);
		Application.OpenURL (PlayerPrefs.GetString("reviewurl"));
	}

	public void OnNotReview()
	{
		PlayerPrefs.SetInt ("レビュー", (int)ReviewType.NotReview);

		OnHome ();
	}

	public void OnHome()
	{
		if (CameraFade.IsActive || istap)
			return;
		
		istap = true;
		StartCoroutine (OnButton("Home"));
	}

	public void OnSelect()
	{
		if (CameraFade.IsActive || istap)
			return;

		istap = true;
		StartCoroutine (OnButton("Select"));
	}

	IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
	{
		var audio = AudioController.Play ("UI_Btn");

		yield return new WaitForSeconds (audio.clipLength);

		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (0.25f, scenename);
	}
}
