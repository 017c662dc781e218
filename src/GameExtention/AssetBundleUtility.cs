using UnityEngine;

namespace GameExtention {
	/// <summary>
	/// AssetBundleData の窓口 (データは AssetBundleData の AddData で共有される)
	/// </summary>
	public static class AssetBundleUtility {
		static readonly AssetBundleData data = ScriptableObject.CreateInstance<AssetBundleData>();

		public static string GetAssetBundleTag(string filename) {
			return data.GetAssetBundleTag(filename);
		}

		public static Object GetAsset(string assettag) {
			return data.GetAsset(assettag);
		}
	}
}
