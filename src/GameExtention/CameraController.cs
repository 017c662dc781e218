/*
 * Holds a background camera and an upper camera taken from its children. It exposes their active
 * flags and initializes both. Awake fills any missing reference through EditorInit.
 */
using UnityEngine;

namespace GameExtention {
	public class CameraController : MonoBehaviour {
		float rote_value;

		[SerializeField] private BgCamera stage_cam; //背景カメラ用

		[SerializeField] private UpCamera sub_cam; //上描画カメラ用

		[SerializeField] private GameObject option3d;
		private int stagecam_count;

		public BgCamera GetBgCamera {
			get { return stage_cam; }
		}
		public UpCamera GetUpCamera {
			get { return sub_cam; }
		}

		public bool IsBgCamera {
			get { return GetBgCamera.IsActive; }
			set { GetBgCamera.IsActive = value; }
		}
		public bool IsUpCamera {
			get { return GetUpCamera.IsActive; }
			set {
				// Image effects move to whichever camera ends up drawing on top. Enabling the
				// upper camera disables the background camera's effects; disabling it does the
				// reverse.
				if(value) {
					GetBgCamera.ImageEffectDisable();
					GetUpCamera.ImageEffectSwitch();
				}
				else {
					GetUpCamera.ImageEffectDisable();
					GetBgCamera.ImageEffectSwitch();
				}
				GetUpCamera.IsActive = value;
			}
		}

		void Awake() {
			if(stage_cam == null || sub_cam == null) {
				EditorInit();
			}
		}

		//子階層からカメラを取得します
		public void EditorInit() {
			// The true argument includes inactive children; the first match found is taken.
			stage_cam = this.transform.GetComponentInChildren<BgCamera>(true);
			sub_cam = this.transform.GetComponentInChildren<UpCamera>(true);
		}

		public void Init() { //カメラの初期化
			// Needs both references set, which Awake attempts when either is missing.
			stage_cam.Init();
			sub_cam.Init();
		}
	}

}
