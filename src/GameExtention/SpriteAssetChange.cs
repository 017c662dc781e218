/*
 * Replaces the sprite on a SpriteRenderer or an NGUI UI2DSprite with one from the asset bundle
 * store. Start does this automatically when auto_index is 1. The lookup name is the filename field
 * or, when popup_index is 0, the sprite currently shown.
 */
using UnityEngine;

namespace GameExtention {
	[AddComponentMenu("EscapeSystem/AssetBundle/Sprite")]
	public class SpriteAssetChange : MonoBehaviour {
		[SerializeField]
		private SpriteRenderer render;
		[SerializeField]
		private UI2DSprite ngui_sprite;

		[SerializeField] private string assetlevel;
		[SerializeField] private int abtag_popup;
		[SerializeField] private string filename;
		[SerializeField] private int popup_index;
		[SerializeField] private int auto_index;

		void Start() {
			if(auto_index == 1) {
				SpriteAssetLoad();
			}
		}

		/// <summary>
		/// Fills both references ahead of time; SpriteAssetLoad also fills them itself when they
		/// are null.
		/// </summary>
		public void Cache() {
			render = this.gameObject.GetComponent<SpriteRenderer>();
			ngui_sprite = this.gameObject.GetComponent<UI2DSprite>();
		}

		public void SpriteAssetLoad() {
			if(render == null) {
				render = this.gameObject.GetComponent<SpriteRenderer>();
			}
			if(ngui_sprite == null) {
				ngui_sprite = this.gameObject.GetComponent<UI2DSprite>();
			}

			string _filename = filename;

			// Default tag, used unless AssetBundleUtility maps the file name to a non-empty tag.
			string _tagname = PublicMethod.StringBuild("sprite/", assetlevel);
			if(popup_index == 0) {

				if(render != null && render.sprite != null) {
					_filename = render.sprite.name;
				}
				// When both renderers show a sprite, the NGUI sprite's name wins.
				if(ngui_sprite != null && ngui_sprite.sprite2D != null) {
					_filename = ngui_sprite.sprite2D.name;
				}
			}

			Debug.Log(_filename);

			string _abtag = AssetBundleUtility.GetAssetBundleTag(_filename);
			if(!string.IsNullOrEmpty(_abtag)) {
				_tagname = _abtag;
			}
			Sprite _sprite = AssetBundleUtility.GetAsset(_tagname) as Sprite;

			// The SpriteRenderer gets priority. If the lookup yields no Sprite, neither component
			// changes.
			if(render != null && _sprite != null) {
				render.sprite = _sprite;
				Debug.Log("[" + render.sprite + "]----->差し替え完了！");
			}
			else if(ngui_sprite != null && _sprite != null) {
				ngui_sprite.sprite2D = _sprite;
				Debug.Log("[" + ngui_sprite.sprite2D.name + "]----->差し替え完了！");
			}

		}

	}
}
