/*
 * Provides a number-pad base class and two displays built on it. Tenkey2DBase collects up to
 * displaycount digits from keys named by digit, hands the list to the delegate on Enter and drops
 * the last digit on Clear. It also drives error and success lamps: an error blocks input for half
 * a second, and a success blocks it until the pad is enabled again. Tenkey2D mirrors the digits in
 * a text label and Tenkey2DtoSprite in a row of sprites, and both hide their display whenever a
 * lamp changes. Tenkey2DButton swaps a key's normal and pressed objects.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace TenkeyBase
{
	public class Tenkey2D : Tenkey2DBase {
        [SerializeField]
        private UILabel display_label;
        [SerializeField]
        private List<string> labels;
        private string label;

        public override void OnTenKey(UIBasicSprite key) {
            // Input stops once the shown text is displaycount characters long, measured on the
            // label rather than on pushedkeys.
            if(displaycount == display_label.text.Length) return;
            AudioController.Play("Tenkey_Btn");
            base.OnTenKey(key);
            int number = 0;
            int.TryParse(key.cachedGameObject.name, out number);
            // The digit parsed from the key name selects the string to append, so labels needs an
            // entry for every digit used as a key name.
            label += labels[number];
            display_label.text = label;
        }

        protected override IEnumerator ITenkeyErrActive() {
            AudioController.Play("Tenkey_Btn");
            // The base error flash calls SetLampActive, whose override hides the label again, so
            // the label is shown only after the base coroutine ends (0.5 seconds later when lamps
            // exist).
            display_label.SetActive(false);
            yield return StartCoroutine(base.ITenkeyErrActive());
            display_label.SetActive(true);
        }

        public override void OnClearKey() {
            AudioController.Play("Tenkey_Btn");
            base.OnClearKey();
            if (string.IsNullOrEmpty(label)) return;
            if (label.Length >= 1) {
                label = label.Remove(label.Length - 1);
            }
            display_label.text = label;
        }

        public override void PushedKeyClear() {
            base.PushedKeyClear();
            label = string.Empty;
            display_label.text = label;
        }

        protected override void OnEnable() {
            base.OnEnable();
            // base.OnEnable clears the error lamp through the override, which hides the label, so
            // the label is shown again here unless the success lamp is on.
            if(!IsSuccessLamp) display_label.SetActive(true);
        }

        public override void SetLampActive(TenkeySystemInfo index, bool isactive) {
            base.SetLampActive(index, isactive);
            // The label is hidden on every call, including when a lamp is switched off; only
            // OnEnable and the error coroutine show it again.
            display_label.SetActive(false);
        }
	}

	public class Tenkey2DBase : MonoBehaviour {
        protected PushedKeyCheck pushedkey_delegate;

		[SerializeField]
		protected List<GameObject> tenkeysysteminfo;
        [SerializeField]
        protected int displaycount = 8;
		/// <summary>
		/// Entered digits in press order, capped at displaycount; subclasses read and change this
		/// list directly.
		/// </summary>
		protected List<int> pushedkeys = new List<int>();
        protected List<Collider2D> coll2ds = new List<Collider2D>();

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="pushedevent">テンキーの入力完了時のデリゲートイベント</param>
		public virtual void Init(PushedKeyCheck pushedevent = null){
			SetEvent(pushedevent);
            // Inactive children are included, so colliders on hidden keys are also switched by
            // SetColl2DEnable.
            var coll = gameObject.GetComponentsInChildren<Collider2D>(true).ToList();
            coll.ForEach(temp => {
                coll2ds.Add(temp);
            });
		}

        /// <summary>
        /// テンキーの入力情報をクリアする
        /// </summary>
		public virtual void PushedKeyClear(){
			pushedkeys.Clear();
		}

		/// <summary>
		/// テンキーの入力
		/// </summary>
		/// <param name="key">入力されたテンキー</param>
		public virtual void OnTenKey(UIBasicSprite key) {
            int number = 0;
            int.TryParse(key.cachedGameObject.name, out number);
            // Once displaycount digits (8 by default) are stored, further presses are ignored.
            if(pushedkeys.Count >= displaycount) return;
            pushedkeys.Add(number);
		}

        public virtual void OnEnterKey() {
            // The delegate gets the live list, and nothing here clears it.
            if(pushedkey_delegate != null) pushedkey_delegate(pushedkeys);
        }

        public virtual void OnClearKey() {
            if(pushedkeys.Count >= 1) pushedkeys.RemoveAt(pushedkeys.Count - 1);
        }

		/// <summary>
		/// テンキーのキーを離したときの呼び出し
		/// </summary>
		/// <param name="key">テンキーのボタンスクリプト</param>
		public virtual void UpTenKey(Tenkey2DButton key) {
			key.ButtonSwitch(false);
		}

		/// <summary>
		/// 最後まで入力完了した時のイベント
		/// </summary>
		/// <param name="pushedevent">デリゲート(テンキー入力データ)</param>
		public void SetEvent(PushedKeyCheck pushedevent) {
			pushedkey_delegate = pushedevent;
		}

		/// <summary>
		/// エラーパターンの演出コルーチン開始処理
		/// </summary>
		/// <returns>エラーパターンの演出コルーチン</returns>
		public Coroutine TenkeyErr(){
			return StartCoroutine(ITenkeyErrActive());
		}

		/// <summary>
		/// エラーパターンの演出
		/// </summary>
		/// <returns>エラーパターンの演出コルーチン</returns>
		protected virtual IEnumerator ITenkeyErrActive(){
			// The error flash runs only with one or two lamp objects; with none, or more than two,
			// it just waits one frame.
			if(tenkeysysteminfo.Count > 0 && tenkeysysteminfo.Count <= 2){
				SetLampActive(TenkeySystemInfo.Err, true);
                SetColl2DEnable(false);

                yield return new WaitForSeconds(0.5f);
				SetLampActive(TenkeySystemInfo.Err, false);
                SetColl2DEnable(true);
			}else{
				yield return null;
			}
		}
        
        /// <summary>
        /// テンキーのランプ・エフェクトオンオフ処理
        /// </summary>
        /// <param name="index">演出のインデックス</param>
        /// <param name="isactive">アクティブ状態(オンオフの切り替え)</param>
		public virtual void SetLampActive(TenkeySystemInfo index, bool isactive){
            if(tenkeysysteminfo.Count == 0) return;
			// The enum value is used as the list index, so tenkeysysteminfo must follow
			// TenkeySystemInfo's order.
			tenkeysysteminfo[(int)index].SetActive(isactive);
			if(isactive) {
                string sename = index == TenkeySystemInfo.Err ? "Tenkey_Error" : "Tenkey_Open";
                AudioController.Play(sename);
                // Turning on the success lamp disables all key colliders, and turning it off does
                // not enable them again.
                if(index == TenkeySystemInfo.Success) SetColl2DEnable(false);
            }
		}

        /// <summary>
        /// 成功ランプがついているか (ランプが2つ無ければ false)
        /// </summary>
        protected bool IsSuccessLamp {
            // This needs at least two lamp objects, so with one or none it is false and OnEnable
            // always resets.
            get { return tenkeysysteminfo.Count >= 2 && tenkeysysteminfo[(int)TenkeySystemInfo.Success].activeSelf; }
        }

        /// <summary>
        /// コライダーのオン・オフ
        /// </summary>
        /// <param name="isenable">フラグ</param>
        public void SetColl2DEnable(bool isenable) {
            coll2ds.ForEach(delegate(Collider2D coll2d) {
                coll2d.enabled = isenable;
            });
        }

        protected virtual void OnEnable() {
            // Unless success is showing, enabling clears the error lamp and makes the keys
            // clickable again. This also recovers from an error flash cut short when the object
            // was deactivated.
            if(!IsSuccessLamp) {
                SetLampActive(TenkeySystemInfo.Err, false);
                SetColl2DEnable(true);
            }
        }
	}

	public class Tenkey2DButton : MonoBehaviour { 
		[SerializeField]
		protected GameObject normal;
		[SerializeField]
		protected GameObject push;

		public int Number { get; protected set; }

		public bool IsNormal { 
			get { return normal.activeSelf; }
			set { normal.SetActive(value); }
		}
		public bool IsPush { 
			get { return push.activeSelf; }
			set { push.SetActive(value); }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Init(){
			// Resets the key to the unpressed look and takes Number from the object name, or 0 if
			// the name is not a number.
			if(!normal.activeSelf) normal.SetActive(true);
			if(push.activeSelf) push.SetActive(false);
            int number = 0;
            int.TryParse(gameObject.name, out number);
			Number = number;
		}

		/// <summary>
		/// ボタンのスイッチ
		/// </summary>
		/// <param name="ispush">ボタンを押したかどうか</param>
		public void ButtonSwitch(bool ispush){
            AudioController.Play("Tenkey_Btn");
            IsNormal = !ispush;
			IsPush = ispush;
		}
	}

	public class Tenkey2DtoSprite : Tenkey2DBase {
		[SerializeField]
		private List<Sprite> sprites;
        [SerializeField]
        private Transform display;
        /// <summary>
        /// Sprite slots under display, with slot 0 showing the newest digit; their count caps
        /// input, not displaycount.
        /// </summary>
        private List<UI2DSprite> displays = new List<UI2DSprite>();
        private int tapcount;

        public override void Init(PushedKeyCheck pushedevent) {
            base.Init(pushedevent);
            var children = display.GetAllChildren<UI2DSprite>(true);
            children.ForEach(temp => {
                displays.Add(temp);
            });
            tapcount = 0;
        }

        public override void OnTenKey(UIBasicSprite key) {
            AudioController.Play("Tenkey_Btn");
            int number = 0;
            int.TryParse(key.cachedGameObject.name, out number);
            // tapcount is the number of filled slots; when every slot is filled, a press is
            // ignored and not recorded.
            if(tapcount >= displays.Count) return;
            pushedkeys.Add(number);
            // Filled slots shift one place right to free slot 0: with slots [B, A, -] and tapcount
            // 2, pressing C gives [C, B, A].
            for(int i = tapcount; i > 0; i--) {
                if(i - 1 >= 0) {
                    displays[i].sprite2D = displays[i - 1].sprite2D;
                }
                else break;
            }
            // sprites is indexed by digit, so it needs a sprite for every digit used.
            displays[0].sprite2D = sprites[number];
            tapcount++;
        }

        public override void OnEnterKey() {
            AudioController.Play("Tenkey_Btn");
            base.OnEnterKey();
        }

        public override void OnClearKey() {
            AudioController.Play("Tenkey_Btn");
            if(pushedkeys.Count >= 1) {
                pushedkeys.RemoveAt(pushedkeys.Count - 1);
                // Slots shift left to drop the newest digit: [C, B, A] becomes [B, A, A], then the
                // last filled slot is set to sprites[0].
                for(int i = 0; i < tapcount; i++) {
                    if(i + 1 <= displays.Count - 1) {
                        displays[i].sprite2D = displays[i + 1].sprite2D;
                    } else break;
                }
                displays[tapcount - 1].sprite2D = sprites[0];
                tapcount--;
            } else {
                tapcount = 0;
            }
        }

        public override void PushedKeyClear() {
            base.PushedKeyClear();
            while(tapcount > 0) displays[--tapcount].sprite2D = sprites[0];
        }

        protected override IEnumerator ITenkeyErrActive() {
            displays.ForEach(delegate(UI2DSprite display) {
                display.SetActive(false);
            });
            // The digits stay hidden for the whole error flash and are all shown again afterwards.
            yield return StartCoroutine(base.ITenkeyErrActive());
            displays.ForEach(delegate(UI2DSprite display) {
                display.SetActive(true);
            });
        }

        protected override void OnEnable() {
            base.OnEnable();
            if(!IsSuccessLamp) {
                displays.ForEach(delegate(UI2DSprite display) {
                    display.SetActive(true);
                });
            }
        }

        public override void SetLampActive(TenkeySystemInfo index, bool isactive) {
            base.SetLampActive(index, isactive);
            // As in Tenkey2D, any lamp change hides every slot; only OnEnable and the error
            // coroutine show them again.
            displays.ForEach(delegate(UI2DSprite display) {
                display.SetActive(false);
            });
        }
	}
}
