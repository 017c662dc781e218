/*
 * Holds every BgObjGroup under this object in child order, as gathered by Init, which also
 * initializes each group. ActiveStage shows only the groups matching a location and tag, and
 * NowGroup is the first active group. The location index helpers and GetBgName depend on that.
 * Event lookups search the groups' event lists by tag. IsColl writes are ignored while IsCollLock
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem {
	[AddComponentMenu("EscapeSystem/BgObj/BgObjManager")]
	public class BgObjManager : MonoBehaviour {
		private List<BgObjGroup> groups = new List<BgObjGroup>();
		private bool iscoll;

		//背景グループ(子の順)
		public List<BgObjGroup> GroupList {
			get { return groups; }
		}

		//当たり判定 trueで背景のタップ無効
		public bool IsColl {
			get { return iscoll; }
			set {
				// While locked, the stored value stays unchanged.
				if(IsCollLock) return;
				iscoll = value;
			}
		}

		//当たり判定ロック
		public bool IsCollLock { get; set; }

		//表示中のグループ
		private BgObjGroup NowGroup {
			// First throws if no group is active, so GetBgName and both location ID methods need
			// an active group.
			get { return groups.First(group => group.IsActive); }
		}

		//表示中の背景のタグ
		public string GetBgName {
			get { return NowGroup.Tag; }
		}

		//子のBgObjGroupを登録
		public IEnumerator Init() {
			// Passing true includes inactive children.
			groups = GetComponentsInChildren<BgObjGroup>(true).ToList();
			groups.ForEach(group => {
				group.Init();
				group.AnchorInit();
			});
			yield break;
		}

		//表示中のロケーションの最初と最後のインデックス
		public int GetLocationMinID() {
			var location = NowGroup.Location;
			// For example, with group locations A, B, B, C and the active group in B, this returns
			// 1 and GetLocationMaxID returns 2.
			return groups.FindIndex(group => group.Location == location);
		}

		public int GetLocationMaxID() {
			var location = NowGroup.Location;
			return groups.FindLastIndex(group => group.Location == location);
		}

		public string GetStageTag(int index) {
			return groups[index].Tag;
		}

		//ロケーションとタグのグループだけ表示
		public void ActiveStage(string location, string tag) {
			// Every non-matching group is deactivated. If nothing matches, no group stays active.
			groups.ForEach(group => group.IsActive = group.Location == location && group.Tag == tag);
		}

		public void EventGroupActive(int index) {
			ActiveStage(groups[index].Location, groups[index].Tag);
		}

		//タグのグループからイベントタグのオブジェクトを取得
		public BgObjEvent GetBgObjEvent(string tag, string eventtag) {
			// Only the first match across the tagged groups is returned. When there is none, an
			// error is logged and null is returned.
			var bgobjevent = groups.Where(group => group.Tag == tag).SelectMany(group => group.EventList).FirstOrDefault(obj => obj.GetEventTag == eventtag);
			if(bgobjevent == null) {
				Debug.LogError(string.Format("[{0}]背景オブジェクトタグ[{1}]がありません！", tag, eventtag));
			}
			return bgobjevent;
		}

		//どのグループでも、イベントタグの最初のオブジェクトの2Dコライダー (無ければ null)
		public Collider2D GetBgObjColl2D(string eventtag) {
			return groups.SelectMany(group => group.EventList).Where(obj => obj.GetEventTag == eventtag).Select(obj => obj.GetColl2D).FirstOrDefault();
		}

		//ロケーションの背景の色
		public void SetBgColor(string location, Color color) {
			groups.Where(group => group.Location == location).ToList().ForEach(group => group.BackGroundSprite.color = color);
		}
	}
}
