/*
 * Tracks an on/off state for 18 keypad keys and reports the whole list to a callback after each
 * press. OnKeyDown toggles the entry whose index comes from the key's parent object name and shows
 * the pressed sprite. About 0.05 seconds later, IPushedButton restores the key in red when on or
 * white when off, then calls the callback. Init must run first, because it fills the list that
 * presses index into.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

public class St25_Tenkey : MonoBehaviour {

	TenkeyBase.PushedKeyCheck keycheck;

	Transform pushkey = null;
	List<int> pushedkey = new List<int> ();
	bool isanswer = false;

	public bool IsAnswer {
		get{ return isanswer; }
		set{ isanswer = value; }
	}

	public void Init(TenkeyBase.PushedKeyCheck _keycheck){
		keycheck = _keycheck;
		for (int i = 0; i < 18; ++i) {
			pushedkey.Add (0);
		}
	}

	public void OnKeyDown(SpriteRenderer key, SpriteRenderer push)
	{
		if (!key.gameObject.activeSelf || isanswer) {
			return;
		}

		pushkey = key.transform;

		if (!AudioController.IsPlaying ("Tenkey_Btn")) {
			AudioController.Play("Tenkey_Btn");
		}

		int index = 0;
		// A parent named "7" toggles entry 7, while a name that does not parse leaves the index at
		// 0.
		int.TryParse (key.transform.parent.name, out index);
		pushedkey[index] = (pushedkey[index] == 1) ? 0 : 1;

		key.SetActive (false);
		push.SetActive (true);

		StartCoroutine (IPushedButton(index, key, push));
	}

	IEnumerator IPushedButton(int index, SpriteRenderer key, SpriteRenderer push){
		
		yield return new WaitForSeconds (0.05f);

		var color = (pushedkey[index] == 1) ? Color.red : Color.white;
		push.color = key.color = color;

		key.SetActive (true);
		push.SetActive (false);

		if (keycheck != null)
			keycheck (pushedkey);
	}

	public void OnKeyRelease(SpriteRenderer key, SpriteRenderer push)
	{
	}

	/// <summary>
	/// ドラッグ状態でボタンを離した時。
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="push">Push.</param>
	public void OnKeyDragRelease(SpriteRenderer key, SpriteRenderer push)
	{
		key.SetActive (true);
		push.SetActive (false);
	}

	IEnumerator INormal(SpriteRenderer key, SpriteRenderer push){
		float starttime = Time.realtimeSinceStartup;

		// Restores the key sprite once a thirtieth of a second has passed since the loop began,
		// which also ends the loop.
		while (push.gameObject.activeSelf) {
			float diff = Time.realtimeSinceStartup - starttime;
			if (diff >= 0.033333335f) {
				key.SetActive (true);
				push.SetActive (false);
			}
			yield return null;
		}
	}
}
