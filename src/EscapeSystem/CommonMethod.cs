/*
 * Maps tags to parameterless callbacks, with the last SetEvent for a tag winning. OnEvent runs the
 * callback for the tapped object's SearchTag, and does nothing for an unregistered tag. Init
 * clears all registrations.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeSystem {
	public delegate void MethodEvent();

	//タグごとのイベント
	[AddComponentMenu("EscapeSystem/CommonMethod")]
	public class CommonMethod : MonoBehaviour {
		private Dictionary<string, MethodEvent> methods = new Dictionary<string, MethodEvent>();

		//登録をリセット
		public void Init(BaseGameManager _manager) {
			methods.Clear();
		}

		//同じタグは上書き
		public void SetEvent(string tag, MethodEvent method) {
			methods[tag] = method;
		}

		//タップされたオブジェクト(BgObjEvent/UpObjEvent)のタグのイベントを実行
		public void OnEvent(Component obj) {
			MethodEvent method;
			// The object must carry an IObjEvent component; otherwise reading SearchTag fails.
			if(methods.TryGetValue(obj.GetComponent<IObjEvent>().SearchTag, out method)) {
				method();
			}
		}
	}
}
