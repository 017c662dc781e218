/*
 * 3D keypad where each key is an on/off switch. Pressing a key plays its press animation.
 * Releasing plays the release animation, flips that key's 0/1 state, tints its renderer with
 * pressedcolor while on or white while off, and sends every state to the callback set by SetEvent.
 * IsKeyActive gates all three key handlers and becomes true the first time the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeSystem;

public class ToggleTenkey : MonoBehaviour
{
	public bool IsKeyActive { get; set; }

	/// <summary>
	/// 正誤判定をするイベント.
	/// </summary>
	/// <param name="pushedkeys">キーリスト.</param>
	public delegate void PushedKeyCheck (List<int> pushedkeys);

	/// <summary>
	/// テンキーの押されたキー一覧.
	/// </summary>
	protected List<int> pushkeys = new List<int>();

	protected PushedKeyCheck pushedkey_delegate;

    [SerializeField]
    protected UpObjEvent greenlamp;

    [SerializeField]
    protected List<Renderer> keys;

    [SerializeField]
    protected Color pressedcolor = Color.gray;

    private void OnEnable()
	{
		// Runs only while the list is empty, so re-enabling keeps both the states and IsKeyActive
		// as they were.
		if (pushkeys.Count == 0)
		{
			IsKeyActive = true;

			//テンキーの０～９、キャンセル、エンター分配列追加.
			for (int i = 0; i < keys.Count; i++)
			{
				pushkeys.Add(0);
			}
		}
	}

	/// <summary>
	/// テンキー0～9+を表示する関数.
	/// </summary>
	/// <param name="key">テンキーのキー ０～９.</param>
	public virtual void OnTenKey(UpObjEvent key)
	{
		if (!IsKeyActive)
		{
			return;
		}

		var keyid = 0;
		// Key objects are named Key followed by a number; here only the press animation uses the
		// key.
		var name = key.ObjName.Replace("Key", string.Empty);
		int.TryParse(name, out keyid);

		key.AnimationPlay(0, "押す");
	}

	public virtual void UpTenKey(UpObjEvent key)
	{
		if (!IsKeyActive)
		{
			return;
		}
		AudioController.Play("Tenkey_Btn");

		var keyid = 0;
		var name = key.ObjName.Replace("Key", string.Empty);
		int.TryParse(name, out keyid);
		key.AnimationPlay(0, "離す");

        // Key numbers start at 1, so Key3 toggles entry 2 and its renderer keys[2].
        pushkeys[keyid - 1] = pushkeys[keyid - 1] != 0 ? 0 : 1;

        keys[keyid - 1].material.color = pushkeys[keyid - 1] != 0 ? pressedcolor : Color.white;

		//正誤判定をするイベントに飛ばす.
		if (this.pushedkey_delegate != null)
		{
			pushedkey_delegate(pushkeys);
		}
	}

	public virtual void MovedTenKey(UpObjEvent key)
	{
		if (!IsKeyActive)
		{
			return;
		}

		// Moving off a key only lifts it back; its state is not toggled.
		key.AnimationPlay(0, "離す");
	}

	/// <summary>
	/// 正誤判定をするイベントをセットする関数.
	/// </summary>
	/// <param name="pushedevent">イベント.</param>
	public void SetEvent(PushedKeyCheck pushedevent)
	{
		pushedkey_delegate = pushedevent;
	}

    /// <summary>
    /// 色初期化関数.
    /// </summary>
    public void InitColor()
    {
        // Resets only the tints; pushkeys keeps its states.
        for (int i = 0; i < keys.Count; i++)
        {
            keys[i].material.color = Color.white;
        }
    }

    /// <summary>
    /// テンキーのランプ切り替え.
    /// </summary>
    /// <param name="isactive">ランプ状態.</param>
    public void SetLampActive(bool isactive)
	{
		if (greenlamp == null)
		{
			return;
		}
		//ランプの切り替え.
		greenlamp.IsActive = isactive;

		//ランプがついた時のサウンドを鳴らす.
		if (isactive)
		{
			AudioController.Play("Tenkey_Open");
		}
	}
}
