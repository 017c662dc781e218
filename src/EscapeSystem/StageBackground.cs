/*
 * Marks a stage background, whose name is its GameObject's name.
 */
using UnityEngine;

namespace EscapeSystem {
	[AddComponentMenu("EscapeSystem/BgObj/StageBackground")]
	public class StageBackground : MonoBehaviour {
		//背景の名前
		public string Name {
			get { return this.gameObject.name; }
		}
	}
}
