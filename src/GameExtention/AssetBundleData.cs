/*
 * ScriptableObject holding serialized tag and filename lists, plus a static key-to-object
 * dictionary shared by every instance. AddData keeps the first value stored for each key. GetAsset
 * returns the stored object, or logs and returns null when the key is missing or its value is
 * null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameExtention {
	public class AssetBundleData : ScriptableObject {

		[SerializeField]
		public List<string> abtags;
		[SerializeField]
		public List<string> asset_filenames;


		private static Dictionary<string, UnityEngine.Object> datas = new Dictionary<string, UnityEngine.Object>();

		public void EditorClear() {
			abtags.Clear();
			asset_filenames.Clear();
		}

		public void Init() {
		}

		public void AddData(string key, UnityEngine.Object value) {
			// A duplicate key is ignored, so the earliest value stays.
			if(!datas.ContainsKey(key)) {
				datas.Add(key, value);
			}
		}

		public string GetAssetBundleTag(string filename) {
			// Returns the first key whose object's name matches, casting each value to Sprite. If
			// no name matches, returns an empty string.
			foreach(var key in datas.Keys) {
				var meta = (Sprite)datas[key];
				if(meta.name == filename) {
					return key;
				}
			}
			return string.Empty;
		}

		public UnityEngine.Object GetAsset(string assettag) {
			if(datas.ContainsKey(assettag)) {
				var data = datas[assettag];
				if(data != null) {
					return data;
				}
			}
			Debug.Log("[" + assettag + "]----->このタグはありません！");
			return null;
		}

	}

}
