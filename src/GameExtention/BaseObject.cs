using UnityEngine;

namespace GameExtention {
	/// <summary>
	/// オブジェクトの基本 (キャッシュと表示切り替え)
	/// </summary>
	public class BaseObject : MonoBehaviour {
		public GameObject CacheGameObject {
			get { return gameObject; }
		}
		public Transform CacheTransform {
			get { return transform; }
		}
		public virtual bool IsActive {
			get { return CacheGameObject.activeSelf; }
			set { CacheGameObject.SetActive(value); }
		}
	}
}
