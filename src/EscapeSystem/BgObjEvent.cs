/*
 * Scene-object component that lazily caches its GameObject, Transform and colliders and reads or
 * toggles its active and collider state. It also links itself to the nearest StageBackground above
 * it and forwards NGUI-style button callbacks to four EventDelegate lists. Awake fixes the numeric
 * type from eventtype. Init must run before ParentName can report a group, because only Init
 * assigns GetStageObject; it also moves the object onto the "BgObj" layer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EscapeSystem {
	[AddComponentMenu("EscapeSystem/BgObj/BgObjEvent")]
	public class BgObjEvent : MonoBehaviour, IObjEvent {

		public enum EventType {
			オブジェクト2D,
			オブジェクト3D,
		}

		public enum ObjType {
			共通オブジェクト,
			固有オブジェクト,
		}


		[SerializeField, HideInInspector]
		public EventType eventtype;
		[SerializeField, HideInInspector]
		public ObjType objtype;

		//タグに入る文字
		[SerializeField]
		private string eventtag;

		private Collider coll3d;
		private Collider2D coll2d;
		[HideInInspector]
		public bool check;

		private GameObject cachegameobj;
		private Transform cachetransform;

		[SerializeField]
		private bool iseditor = true;

		//ボタン系
		//反応時
		[HideInInspector]
		public List<EventDelegate> downevent = new List<EventDelegate>();

		//離した時
		[HideInInspector]
		public List<EventDelegate> upevent = new List<EventDelegate>();

		//動いた時
		[HideInInspector]
		public List<EventDelegate> moveevent = new List<EventDelegate>();

		//押してから動いた時
		[HideInInspector]
		public List<EventDelegate> movedevent = new List<EventDelegate>();

		public string GetEventTag {
			get { return eventtag; }
		}

		//背景かそうじゃないか
		public int type { get; set; }

		//キャッシュのゲームオブジェクト
		public GameObject CacheGameObject {
			get {
				if(cachegameobj == null) {
					cachegameobj = this.gameObject;
				}
				return cachegameobj;
			}
		}

		//キャッシュのトランスフォーム
		public Transform CacheTransform {
			get {
				if(cachetransform == null) {
					cachetransform = this.transform;
				}
				return cachetransform;
			}
		}

		//親のオブジェクトの名前を取得
		public string ParentName {
			// Falls back to a fixed placeholder name while no StageBackground has been linked.
			get { return GetStageObject != null ? GetStageObject.Name : "グループ無し"; }
		}

		// オブジェクトの名前
		public string ObjName {
			get { return this.CacheGameObject.name; }
		}

		//エディタかどうか？
		public bool IsEditor {
			get { return iseditor; }
		}


		public bool IsActive {
			get {
				if(this.CacheGameObject != null) {
					return this.CacheGameObject.activeSelf;
				}
				return false;
			}
			set {
				if(this.CacheGameObject != null) {
					this.CacheGameObject.SetActive(value);
				}
			}
		}

		/// <summary>
		/// The 3D collider takes priority: if both kinds exist, only the 3D one is read or changed.
		/// With neither, reading gives false and writing does nothing.
		/// </summary>
		public bool IsColl {
			get {
				if(GetColl3D != null) {
					return GetColl3D.enabled;
				}
				else if(GetColl2D != null) {
					return GetColl2D.enabled;
				}
				return false;
			}
			set {
				if(GetColl3D != null) {
					// The coll3d field is already filled here, because the GetColl3D call in the
					// condition loads it.
					this.coll3d.enabled = value;
				}
				else if(GetColl2D != null) {
					this.coll2d.enabled = value;
				}
			}
		}


		//当たり判定
		public Collider GetColl3D {
			get {
				// While no Collider exists, the field stays null, so every access repeats the
				// GetComponent search.
				if(coll3d == null) {
					coll3d = CacheGameObject.GetComponent<Collider>();
				}
				return coll3d;
			}
		}
		//当たり判定
		public Collider2D GetColl2D {
			get {
				if(coll2d == null) {
					coll2d = CacheGameObject.GetComponent<Collider2D>();
				}
				return coll2d;
			}
		}

		//グループ検索用のタグ
		public string SearchTag {
			get { return eventtag; }
		}
		//StageBackgroundスクリプト
		public StageBackground GetStageObject { get; set; }

		/// <summary>
		/// Set once here and not changed later: 0 for 2D events, 1 for 3D.
		/// </summary>
		void Awake() {
			//変更しない
			this.type = ((eventtype == EventType.オブジェクト2D) ? 0 : 1);
		}

		//ObjEvent初期化
		public void Init() {
			//レイヤー変更
			CacheGameObject.layer = LayerMask.NameToLayer("BgObj");
			//この階層に一つだけ
			var list = CacheGameObject.GetComponentsInParent<StageBackground>(true).ToList();
			// GetComponentsInParent with true starts at this object and includes inactive
			// ancestors, so list[0] is the closest StageBackground. With none found, the previous
			// value is kept.
			if(list.Count > 0) {
				this.GetStageObject = list[0];
			}
		}

		//オブジェクトの簡易状態切り替え　アクション中は使用禁止
		public void SetActive(bool isactive) {
			// Goes through IsActive, so nothing happens if the cached GameObject is null.
			this.IsActive = isactive;
		}

		//NGUIのbutton

		public void ButtonDown() {
			// Runs every delegate in the list, in the order stored.
			EventDelegate.Execute(downevent);
		}

		public void ButtonUp() {
			EventDelegate.Execute(upevent);
		}

		public void ButtonMove() {
			EventDelegate.Execute(moveevent);
		}

		public void ButtonMoved() {
			EventDelegate.Execute(movedevent);
		}

	}
}
