/*
 * Base for scene objects. It provides shortcuts to its own GameObject and Transform, and a virtual
 * IsActive that maps to activeSelf and SetActive.
 */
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
		//親 (ワールド位置はそのまま)
		public Transform Parent {
			get { return CacheTransform.parent; }
			set { CacheTransform.parent = value; }
		}
		public Vector3 Position {
			get { return CacheTransform.position; }
			set { CacheTransform.position = value; }
		}
		public Vector3 LocalPosition {
			get { return CacheTransform.localPosition; }
			set { CacheTransform.localPosition = value; }
		}
		public Quaternion LocalRotation {
			get { return CacheTransform.localRotation; }
			set { CacheTransform.localRotation = value; }
		}
		public virtual bool IsActive {
			// activeSelf ignores parents, so this can be true while an inactive parent hides the
			// object.
			get { return CacheGameObject.activeSelf; }
			set { CacheGameObject.SetActive(value); }
		}
	}
}
