/*
 * Reads tab-separated TextAssets from Resources and keeps, for one stage, each column heading
 * mapped to that stage's cell; GetData reads that map after Init.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
	/// <summary>
	/// ヒントと答えのテキスト。
	/// TextAsset はタブ区切り: 1行目が見出し (stage, hint, answer)、以降はステージごとに1行
	/// </summary>
	public class HintTextDL : MonoBehaviour
	{
		Dictionary<string, string> datas = new Dictionary<string, string>();

		public void Init(int stageid, params string[] paths)
		{
			datas.Clear();

			foreach(var path in paths)
			{
				var asset = Resources.Load<TextAsset>(path);
				var lines = asset.text.Replace("\r", string.Empty).Split('\n');
				var keys = lines[0].Split('\t');

				foreach(var line in lines)
				{
					var values = line.Split('\t');
					int id;
					// The heading row and other stages' rows are skipped, and a later path or row
					// overwrites a heading already stored.
					if(!int.TryParse(values[0], out id) || id != stageid) continue;

					for(int i = 1; i < values.Length && i < keys.Length; i++)
					{
						datas[keys[i]] = values[i];
					}
				}
			}
		}

		public string GetData(string key)
		{
			return datas[key];
		}
	}
}
