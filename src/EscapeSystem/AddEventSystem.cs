/*
 * Collects Actions, skipping null and any already added, and runs them all in insertion order when
 * an animation event calls StartSystemEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EscapeSystem {
	//アニメーションイベントでActionを実行(AddEventDelegateのAction版)
	public class AddEventSystem : MonoBehaviour {
		private List<Action> events = new List<Action>();

		public void AddEvent(Action action) {
			if(action != null && !events.Contains(action)) {
				events.Add(action);
			}
		}

		//アニメーションイベントから呼ぶ
		public void StartSystemEvent() {
			events.ForEach(action => action());
		}
	}
}
