/*
 * Holds a group of background objects: Init rebuilds a list of BgObjEvent components found under
 * this object and initializes each one, AnchorInit resets camera anchors on the direct children,
 * and the other properties expose the group's location, tag, background and active state through
 * lazily cached references.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem {
	[AddComponentMenu("EscapeSystem/BgObj/BgObjGroup")]
	public class BgObjGroup : MonoBehaviour {
		[SerializeField]
		private string _location;
		[SerializeField]
		private string _tag;

		[SerializeField]
		private Transform background;
		private SpriteRenderer background_sprite;

		//キャッシュ用
		private GameObject cachegameobj;
		private Transform cachetransform;

		[HideInInspector]
		public bool check;
		[HideInInspector]
		public bool parentcheck;

		[SerializeField, HideInInspector]
		private List<BgObjEvent> list = new List<BgObjEvent>();
		public List<BgObjEvent> EventList {
			get { return list; }
		}

		//デバッグ用
		public string Location {
			get { return _location; }
		}


		//デバッグ用
		public string Tag {
			get { return _tag; }
		}

		//ゲームオブジェクトの状態の切り替え
		//このオブジェクトの表示を変える
		public bool IsActive {
			get { return CacheGameObject.activeSelf; }
			set { CacheGameObject.SetActive(value); }
		}

		//キャッシュしたゲームオブジェクト
		public GameObject CacheGameObject {
			get {
				if(cachegameobj == null) {
					cachegameobj = this.gameObject;
				}
				return cachegameobj;
			}
		}

		//キャッシュしたトランスフォーム
		public Transform CacheTransform {
			get {
				if(cachetransform == null) {
					cachetransform = this.transform;
				}
				return cachetransform;
			}
		}

		//オブジェクトの名前
		public string ObjName {
			get { return this.CacheGameObject.name; }
		}

		//背景部分
		public Transform BackGround {
			get { return background; }
		}

		public SpriteRenderer BackGroundSprite {
			get {
				if(background_sprite == null) {
					// Requires background to be assigned; if it has no SpriteRenderer, the field
					// stays null and the lookup repeats on each read.
					background_sprite = background.GetComponent<SpriteRenderer>();
				}
				return background_sprite;
			}
		}

		//子のBgObjEventを一括で登録
		public void Init() {
			var parent = this.transform;

			// Clearing first makes Init a full rebuild, so calling it again keeps no entries from
			// removed children.
			list.Clear();
			foreach(var child in parent.GetAllChildren<Transform>(true)) {
				AddList(child);
			}
		}

		//アンカー初期化用
		public void AnchorInit() {
			//子供を探す
			foreach(var child in this.CacheTransform.Cast<Transform>().OrderBy(t => t.name)) {
				//コンポーネント取得
				var tk2danchor = child.GetComponent<tk2dCameraAnchor>();

				//もしコンポーネントがあったら
				if(tk2danchor != null) {
					// Only direct children are visited, in name order; each anchor is pinned to
					// the main camera's middle center with no pixel offset and applied
					// immediately.
					tk2danchor.AnchorCamera = Camera.main;
					tk2danchor.AnchorOffsetPixels = Vector2.zero;
					tk2danchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
					tk2danchor.ForceUpdateTransform();
				}
			}
		}

		//オブジェクトのリストに追加する
		private void AddList(Transform obj) {
			var objevent = obj.GetComponent<BgObjEvent>();
			// An event reached twice is initialized and listed only once.
			if(objevent != null && !list.Contains(objevent)) {
				objevent.Init();
				list.Add(objevent);
			}
		}
	}

}
