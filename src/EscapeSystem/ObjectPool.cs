/*
 * Reuses copies of each prefab. GetGameObject reactivates an inactive copy, or instantiates a new
 * one under the pool object. PoolCheck must run in each scene first, because the static instance
 * is used directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem {
	//プレハブのコピーを使い回す
	public class ObjectPool : MonoBehaviour {
		private static ObjectPool instance;
		private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

		//シーンのプールを取得
		public static void PoolCheck() {
			instance = FindObjectOfType<ObjectPool>();
		}

		//非アクティブなコピーを再表示、無ければ作る
		public static GameObject GetGameObject(GameObject prefab) {
			List<GameObject> list;
			if(!instance.pools.TryGetValue(prefab, out list)) {
				list = new List<GameObject>();
				instance.pools.Add(prefab, list);
			}
			// Destroyed copies are skipped but remain in the list.
			var obj = list.Find(pooled => pooled != null && !pooled.activeSelf);
			if(obj == null) {
				obj = Instantiate(prefab);
				obj.transform.parent = instance.transform;
				list.Add(obj);
			}
			obj.SetActive(true);
			return obj;
		}
	}
}
