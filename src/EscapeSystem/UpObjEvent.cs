/*
 * A tappable part of a close-up screen. Awake sets its type to UP, and the four NGUI button
 * callbacks run their EventDelegate lists in order. The 3D and 2D colliders are looked up lazily.
 * IsColl reads and writes the 3D collider when one exists, and the 2D collider otherwise.
 * SearchTag is the eventtag, which CommonMethod uses to pick a callback.
 */
using System.Collections.Generic;
using GameExtention;
using UnityEngine;

namespace EscapeSystem {
	[AddComponentMenu("EscapeSystem/UpScreen/UpObjEvent")]
	public class UpObjEvent : BaseObject, IObjEvent {

		//タグに入る文字
		public string eventtag;

		private Collider coll3d;
		private Collider2D coll2d;
		private Animator anima;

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

		//背景かそうじゃないか
		public int type { get; set; }

		// オブジェクトの名前
		public string ObjName {
			get { return this.CacheGameObject.name; }
		}

		public bool IsColl {
			get {
				if(GetColl != null) {
					return GetColl.enabled;
				}
				// With neither collider, this reports false.
				return GetColl2D != null && GetColl2D.enabled;
			}
			set {
				// The setter does nothing when the object has neither collider.
				if(GetColl != null) {
					GetColl.enabled = value;
				}
				else if(GetColl2D != null) {
					GetColl2D.enabled = value;
				}
			}
		}

		//当たり判定
		public Collider GetColl {
			get {
				// Only a found component is kept. A missing collider is queried again on every
				// access.
				if(coll3d == null) {
					coll3d = CacheGameObject.GetComponent<Collider>();
				}
				return coll3d;
			}
		}

		//当たり判定
		private Collider2D GetColl2D {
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

		void Awake() {
			//アップ画面のオブジェクト
			this.type = IObjEvent.Type.UP;
		}

		//オブジェクトの簡易状態切り替え　アクション中は使用禁止
		public void SetActive(bool isactive) {
			this.IsActive = isactive;
		}

		//このオブジェクトのAnimatorで再生
		public void AnimationPlay(int layer, string animaname) {
			// If there is no Animator, the Play call fails.
			if(anima == null) {
				anima = CacheGameObject.GetComponent<Animator>();
			}
			anima.Play(animaname, layer);
		}

		//NGUIのbutton

		public void ButtonDown() {
			// EventDelegate.Execute runs the list in order.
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
