/*
 * Panel of 2D keys where each key cycles through states instead of entering digits. Init gathers
 * all child colliders and creates one state slot in pushedkeys for each collider not named OK.
 * OnTenKey advances the tapped key's state and shows it according to systemtype: it flips the
 * sprite, swaps the sprite or changes a child label. When IsPushedCheck is set, it then hands the
 * whole state list to the callback at once. Lamp objects in tenkeyinfos are indexed by
 * TenkeySystemInfo values. An error blink or the success lamp switches the colliders off, and
 * OnEnable switches them back on unless success is showing.
 */
namespace TenkeyBase
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class Tenkey2DtoToggle : MonoBehaviour
	{
		/// <summary>
		/// フリップタイプ.
		/// </summary>
		private enum FlipType
		{
			Horizontally,
			Vertically
		}

		/// <summary>
		/// システムのタイプ.
		/// </summary>
		private enum SystemType
		{
			Flip,
			Sprite,
			Label
		}

		[SerializeField]
		private SystemType systemtype;

		[SerializeField]
		private FlipType fliptype;

		/// <summary>
		/// Child labels, cached under the key sprite's name the first time Label mode uses them.
		/// </summary>
		private Dictionary<string, UILabel> labels = new Dictionary<string, UILabel>();

		/// <summary>
		/// テンキーの押されたキー一覧.
		/// </summary>
		protected List<int> pushedkeys = new List<int>();

		/// <summary>
		/// Every collider under this object, including inactive ones and the OK key.
		/// </summary>
		protected List<Collider2D> coll2ds = new List<Collider2D>();

		protected PushedKeyCheck pushedkey_delegate;

		public bool IsPushedCheck { get; set; }

		[SerializeField]
		protected List<GameObject> tenkeyinfos;

		[SerializeField]
		protected List<Sprite> changesprites;

		[SerializeField]
		protected List<string> changelabels;

		public virtual void Init(PushedKeyCheck pushedevent)
		{
			SetEvent(pushedevent);
			var tempcoll2ds = gameObject.GetComponentsInChildren<Collider2D>(true).ToList();
			tempcoll2ds.ForEach((temp) => coll2ds.Add(temp));

			// In Flip mode two entries are added, so the state count is at least two and taps
			// cycle the state; with an empty list it goes 0, 1, 0.
			if (systemtype == SystemType.Flip)
			{
				for (int i = 0; i < 2; i++)
				{
					this.changesprites.Add (new Sprite ());
				}
			}

            // Only the number of non-OK colliders matters here; state indexes come from key names,
            // so keys must be named 0 up to that number minus one.
            for (int i = 0; i < coll2ds.Count; i++)
			{
				if (coll2ds[i].name != "OK")
				{
					pushedkeys.Add(0);
				}
			}
		}

		/// <summary>
		/// キーのリストリセット関数.
		/// </summary>
		public virtual void PushedKeyClear()
		{
			// Resets every state to 0 but leaves sprites, flips and labels as they are.
			for (int i = 0; i < pushedkeys.Count; i++) pushedkeys[i] = 0;
		}

		/// <summary>
		/// テンキー0～9を表示する関数.
		/// </summary>
		/// <param name="key">テンキーのキー ０～９.</param>
		/// <param name="ui2dsprite">Ui2dsprite.</param>
		public void OnTenKey(UIBasicSprite key, UI2DSprite ui2dsprite)
		{
			AudioController.Play("Tenkey_Btn");

			var indexid = 0;
			var name = key.cachedGameObject.name;
			int.TryParse(name, out indexid);
			// A name that does not parse uses state slot 0.
			var tempvalue = pushedkeys[indexid];

			if (systemtype != SystemType.Label)
			{
				// Cycles within the list the current mode displays; with three labels a key goes
				// 0, 1, 2, 0.
				pushedkeys[indexid] = tempvalue < changesprites.Count - 1 ? tempvalue + 1 : 0;
			}
			else
			{
				pushedkeys[indexid] = tempvalue < changelabels.Count - 1 ? tempvalue + 1 : 0;
			}

			ToggleChange(ui2dsprite, indexid);			

			// With IsPushedCheck set, every tap is checked at once, and OnEnterKey plays its own
			// button sound as well.
			if (IsPushedCheck)
			{
				OnEnterKey();
			}
		}

		/// <summary>
		/// Ents the key.
		/// </summary>
		public void OnEnterKey()
		{
			AudioController.Play("Tenkey_Btn");

			if (this.pushedkey_delegate != null)
			{
				pushedkey_delegate(pushedkeys);
			}
		}

		/// <summary>
		/// Toggles change.
		/// </summary>
		/// <param name="ui2dsprite">Ui2dsprite.</param>
		/// <param name="index">Index.</param>
		private void ToggleChange(UI2DSprite ui2dsprite, int index)
		{
			if (systemtype == SystemType.Flip)
			{
				// Flip mode alternates between no flip and the configured fliptype; the state
				// index is not used for display.
				if (ui2dsprite.flip == UIBasicSprite.Flip.Nothing)
				{
					if (fliptype == FlipType.Vertically)
					{
						ui2dsprite.flip = UIBasicSprite.Flip.Vertically;
					}
					else
					{
						ui2dsprite.flip = UIBasicSprite.Flip.Horizontally;
					}
				}
				else
				{
					ui2dsprite.flip = UIBasicSprite.Flip.Nothing;
				}
			}
			else if(systemtype == SystemType.Sprite)
			{
				// Sprite mode shows the changesprites entry for the key's new state.
				ui2dsprite.sprite2D = changesprites[pushedkeys[index]];
			}
			else if(systemtype == SystemType.Label)
			{
				if (!labels.ContainsKey(ui2dsprite.name))
				{
					labels.Add(ui2dsprite.name, ui2dsprite.GetComponentInChildren<UILabel>(true));
				}

				labels[ui2dsprite.name].text = changelabels[pushedkeys[index]];
			}
		}

		/// <summary>
		/// 離されたキー.
		/// </summary>
		/// <param name="key">キー.</param>
		public virtual void UpTenKey(Tenkey2DButton key)
		{
			AudioController.Play("Tenkey_Btn");
			key.ButtonSwitch(false);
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
		/// エラー時のテンキー点滅コルーチン.
		/// </summary>
		/// <returns>テンキーカー.</returns>
		public Coroutine TenkeyErr()
		{
			return StartCoroutine(ITenkeyErrActive());
		}

		/// <summary>
		/// エラー時のテンキー点滅コルーチン.
		/// </summary>
		/// <returns>テンキーカー.</returns>
		protected virtual IEnumerator ITenkeyErrActive()
		{
			// The blink runs only when one or two lamps are configured; otherwise it finishes
			// after one frame with nothing changed. The colliders stay off for the 0.5 second the
			// error lamp shows.
			if (tenkeyinfos.Count > 0 && tenkeyinfos.Count <= 2)
			{
				SetLampActive(TenkeySystemInfo.Err, true);
				SetColl2DEnable(false);
				yield return new WaitForSeconds(0.5f);
				SetLampActive(TenkeySystemInfo.Err, false);
				SetColl2DEnable(true);
			}
			else
			{
				yield return null;
			}
		}

		/// <summary>
		/// テンキーのランプ切り替え.
		/// </summary>
		/// <param name="index">ランプタイプ.</param>
		/// <param name="isactive">ランプ状態.</param>
		public virtual void SetLampActive(TenkeySystemInfo index, bool isactive)
		{
			if (tenkeyinfos.Count == 0)
			{
				return;
			}

			//ランプの切り替え.
			tenkeyinfos[(int)index].SetActive(isactive);

			//ランプがついた時のサウンドを鳴らす.
			if (isactive)
			{
				// Only switching a lamp on plays a sound: the error sound for Err and the open
				// sound for any other lamp.
				AudioController.Play(index == TenkeySystemInfo.Err ? "Tenkey_Error" : "Tenkey_Open");

				//セーフ領域表示されたら、テンキーの当たり判定を切る.
				if (index == TenkeySystemInfo.Success)
				{
					SetColl2DEnable(false);
				}
			}
		}

		/// <summary>
		/// テンキーの当たり判定切り替え.
		/// </summary>
		/// <param name="isenable">切り替えフラグ.</param>
		public void SetColl2DEnable(bool isenable)
		{
			coll2ds.ForEach((coll2d) => coll2d.enabled = isenable);
		}

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		protected virtual void OnEnable()
		{
			// With fewer than two lamps the check short-circuits before the Success index is read;
			// otherwise colliders are restored only while the success lamp is off, which keeps a
			// solved panel locked.
			if (tenkeyinfos.Count < 2 || !tenkeyinfos[(int)TenkeySystemInfo.Success].activeSelf)
			{
				SetLampActive(TenkeySystemInfo.Err, false);
				SetColl2DEnable(true);
			}
		}
	}
}
