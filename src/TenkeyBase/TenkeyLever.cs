/*
 * Lever panel where each tapped key jumps to the next of a fixed set of positions, and its
 * position number is reported at once. Init collects the colliders and adds one zeroed entry in
 * pushedkeys for each collider not named OK. It also builds one PointObj per target_parents entry
 * from that parent's child transforms. OnLever uses the number in the tapped object's name to move
 * the object, then passes the full list to the callback set by Init or SetEvent. Lamps, the error
 * blink and collider switching follow the same rules as Tenkey2DtoToggle.
 */
namespace TenkeyBase
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class TenkeyLever : MonoBehaviour
	{
		/// <summary>
		/// てこテンキーの押されたキー一覧.
		/// </summary>
		protected List<int> pushedkeys = new List<int>();

		protected List<Collider2D> coll2ds = new List<Collider2D>();

		protected PushedKeyCheck pushedkey_delegate;

		[SerializeField]
		private List<Transform> target_parents;

		/// <summary>
		/// One position set per lever, in target_parents order; a key's number selects its entry
		/// both here and in pushedkeys.
		/// </summary>
		private List<PointObj> targets = new List<PointObj>();

		[SerializeField]
		protected List<GameObject> tenkeyinfos;

		public virtual void Init(PushedKeyCheck pushedevent)
		{
			SetEvent(pushedevent);
			var tempcoll2ds = gameObject.GetComponentsInChildren<Collider2D>(true).ToList();
			tempcoll2ds.ForEach((temp) => this.coll2ds.Add(temp));

			for (int i = 0; i < coll2ds.Count; i++)
			{
				if (coll2ds[i].name != "OK")
				{
					pushedkeys.Add(0);
				}
			}

			for (int i = 0; i < target_parents.Count; i++)
			{
				targets.Add(new PointObj(target_parents[i]));
			}
		}

		/// <summary>
		/// 正誤判定をするイベントをセットする関数.
		/// </summary>
		/// <param name="pushedevent">イベント.</param>
		public void SetEvent(PushedKeyCheck pushedevent)
		{
			pushedkey_delegate = pushedevent;
		}

		public void OnLever(UIBasicSprite key)
		{
			AudioController.Play("Tenkey_Btn");

			var keyid = 0;
			var name = key.cachedGameObject.name;
			// A name that does not parse moves lever 0.
			int.TryParse(name, out keyid);

			// The position number recorded is the one after moving, so a lever's first tap records
			// 1.
			key.cachedTransform.position = targets[keyid].GetNextPoint();
			pushedkeys[keyid] = targets[keyid].count;

			if (pushedkey_delegate != null)
			{
				pushedkey_delegate(pushedkeys);
			}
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
			// Blinks only with one or two lamps: the Err lamp goes on and the colliders go off for
			// 0.5 second, then both are restored.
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
				AudioController.Play(index == TenkeySystemInfo.Err ? "Tenkey_Error" : "Tenkey_Open");

				//セーフ領域表示されたら、テンキーの当たり判定を切る.
				if (index == TenkeySystemInfo.Success)
				{
					// A shown Success lamp leaves the levers untouchable until colliders are
					// switched on again.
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
			// On enable, colliders are restored unless a Success lamp exists and is showing.
			if (tenkeyinfos.Count < 2 || !tenkeyinfos[(int)TenkeySystemInfo.Success].activeSelf)
			{
				SetLampActive(TenkeySystemInfo.Err, false);
				SetColl2DEnable(true);
			}
		}

		private class PointObj
		{
			public List<Transform> points = new List<Transform>();

			/// <summary>
			/// Index of the current point; it starts at 0, the first child, before any tap.
			/// </summary>
			public int count; 

			public PointObj(Transform parent)
			{
				var children = parent.GetAllChildren<Transform>(true);
				children.ForEach((child) => this.points.Add(child));
			}

			public Vector3 GetNextPoint()
			{
				// Advances before reading and wraps at the end: with three points, successive
				// calls return points 1, 2, 0, 1; with one point it stays at 0.
				this.count = this.count < this.points.Count - 1 ? this.count + 1 : 0;
				return this.points[count].position;
			}
		}
	}
}
