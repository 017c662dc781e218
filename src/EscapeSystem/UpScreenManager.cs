/*
 * Manages close-up ("up") screens. It builds one UpObj per configured prefab, shows close-ups by
 * tag and keeps a stack of the ones opened, so closing steps back through them. Init stores the
 * manager, camera controller and toolbar, wires the joystick to rotate the current close-up and
 * calls Create, which instantiates each prefab under this object (3D) or under the NGUI parent and
 * indexes it by tag. Show pushes an object onto uporders and, on the first open, switches ads,
 * cameras and toolbar into close-up mode. Close pops the top and shows the next one down, and
 * AllClose empties the stack and restores the normal view; optional callbacks given to Init report
 * each show and close.
 */
using GameExtention;
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace EscapeSystem 
{
    [AddComponentMenu("EscapeSystem/UpScreen/Manager/UpScreenManager")]
    /// <summary>
    /// Upスクリーン用マネージャー
    /// </summary>
    public class UpScreenManager : BaseObject 
    {
        /// <summary>
        /// 3Dアップオブジェクトのハコ
        /// </summary>
        [SerializeField] GameObject option3d;

        /// <summary>
        /// アップオブジェクトタグリスト
        /// </summary>
        [HideInInspector, SerializeField] public List<PrefabObj> prefabs = new List<PrefabObj>();

        /// <summary>
        /// アップオブジェクト用ハッシュ
        /// </summary>
        private Dictionary<string, UpObj> upscreens = new Dictionary<string, UpObj>();

        /// <summary>
        /// アップオブジェクト順序用リスト
        /// </summary>
        private List<UpObj> uporders = new List<UpObj>();

        /// <summary>
        /// 当たり判定
        /// </summary>
        private bool iscoll;

        /// <summary>
        /// ゲームマネージャー
        /// </summary>
        private BaseGameManager manager;

        /// <summary>
        /// カメラコントローラー
        /// </summary>
        private CameraController camera_con;

        /// <summary>
        /// アップカメラの戻し先
        /// </summary>
        private Transform init_obj3d_camera;

        /// <summary>
        /// ツールバー
        /// </summary>
        private UIToolBar toolbar;

        /// <summary>
        /// NGUIアップオブジェの親
        /// </summary>
        [SerializeField] Transform ngui_upparent;

        /// <summary>
        /// アップオブジェ回転値
        /// </summary>
        private Vector3 upobjrote;

        /// <summary>
        /// アップ表示中フラグ
        /// </summary>
        public bool IsUp { get; private set; }

        /// <summary>
        /// 当たり判定
        /// </summary>
        public bool IsColl
        {
            get { return iscoll; }
            set
            {
                // Writes are dropped while IsCollLock is true, and the current value is kept.
                if (IsCollLock) return;
                iscoll = value;
            }
        }

        /// <summary>
        /// 当たり判定ロック
        /// </summary>
        public bool IsCollLock { get; private set; }

        /// <summary>
        /// アップ表示中メソッド
        /// </summary>
        public UpScreenEventDelegate UpShowEvent;
        /// <summary>
        /// Receives the tag of the close-up being shown or closed.
        /// </summary>
        public delegate void UpScreenEventDelegate(string upobjtag);

        /// <summary>
        /// アップ消去メソッド
        /// </summary>
        public UpScreenCloseEventDelegate UpCloseEvent;
        /// <summary>
        /// Close reads the return value: true stops it from reshowing the previous close-up.
        /// </summary>
        public delegate bool UpScreenCloseEventDelegate(string upobjtag);

        /// <summary>
        /// アップ全消去メソッド
        /// </summary>
        public UpScreenEventDelegate UpAllCloseEvent;

        /// <summary>
        /// 現在のアップオブジェ
        /// </summary>
        private UpObj nowobj;

        /// <summary>
        /// 現在のアップ画面タグ
        /// </summary>
        public string GetUpScreenName
        {
            // Gives an empty string, not null, when nothing is current. It can differ from
            // GetUpObjTag: Show with an unknown tag sets nowobj to null but leaves GetUpObjTag at
            // its earlier value.
            get { return nowobj != null ? nowobj.upobjtag : string.Empty; }
        }

        /// <summary>
        /// 現在のアップオブジェ
        /// </summary>
        public string GetUpObjTag { get; private set; }

        /// <summary>
        /// 現在のアップオブジェ回転
        /// </summary>
        public Quaternion NowUpObjRotation
        {
            get
            {
                // Gives identity when no close-up is current, and the setter then does nothing.
                return nowobj != null ? nowobj.LocalRotation : Quaternion.identity;
            }
            set
            {
                if (nowobj != null)
                {
                    nowobj.LocalRotation = value;
                }
            }
        }

        /// <summary>
        /// イベントカウント
        /// </summary>
        private int eventcount;

        /// <summary>
        /// エディター機能
        /// </summary>
        public void EditorInit()
        {
            for (int i = 0; i < prefabs.Count; i++)
            {
                // Entries with no body, or whose body has no UpObj, are skipped.
                if (prefabs[i].body != null)
                {
                    UpObj upobj = prefabs[i].body.GetComponent<UpObj>();

                    if (upobj != null)
                    {
                        upobj.EditorInit();
                    }
                }
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_manager"></param>
        /// <param name="_upshowevent"></param>
        /// <param name="_upcloseevent"></param>
        /// <param name="_upallCloseevent"></param>
        public void Init(BaseGameManager _manager,
                         UpScreenEventDelegate _upshowevent = null,
                         UpScreenCloseEventDelegate _upcloseevent = null,
                         UpScreenEventDelegate _upallCloseevent = null)
        {
            // Must run after the manager's camera controller and UI manager are set, because both
            // are read straight away. Create runs last because it depends on ngui_upparent, which
            // is assigned just before it.
            manager = _manager;
            camera_con = manager.GetCameraCon;
            init_obj3d_camera = camera_con.transform;
            toolbar = manager.GetUIManager.ToolBar;
            // Assigning the handler replaces any earlier joystick handler.
            toolbar.Bottombar.JoyStick.JoyStickEvent = ItemUpObj;
            UpShowEvent = _upshowevent;
            UpCloseEvent = _upcloseevent;
            UpAllCloseEvent = _upallCloseevent;
            // Replaces the serialized ngui_upparent with the UI manager's parent, so the Inspector
            // value is not used once Init has run.
            ngui_upparent = manager.GetUIManager.GetUpobjParent;
            Create();
        }

        /// <summary>
        /// アイテム回転
        /// </summary>
        /// <param name="axis"></param>
        void ItemUpObj(Vector2 axis)
        {
            // Joystick input adds to upobjrote on each call by axis times 6, and only on the axes
            // the object allows. Euler takes rote.y as the X angle and rote.x as the Y angle.
            // Example: axis (0.5, 0) on an X-enabled object adds 3 to rote.x and turns the object
            // 3 degrees more about its Y axis.
            if (nowobj == null) return;

            Vector3 rote = upobjrote;

            if (nowobj.roteaxis.HasFlag(UpObj.RoteAxis.X)) rote.x += axis.x * 6f;
            if (nowobj.roteaxis.HasFlag(UpObj.RoteAxis.Y)) rote.y += axis.y * 6f;

            upobjrote = rote;
            NowUpObjRotation = Quaternion.Euler(upobjrote.y, upobjrote.x, 0f);
        }

        /// <summary>
        /// アップオブジェ作成
        /// </summary>
        void Create()
        {
            for (int i = 0; i < prefabs.Count; i++)
            {
                UpObj obj = null;

                if (prefabs[i].body != null)
                {
                    // The prefab's own UpObj decides where the copy is created.
                    var system = prefabs[i].body.GetComponent<UpObj>().upobjsystem;

                    switch (system)
                    {
                        case UpObj.UpObjSystem.OBJECT3D:
                            // 3D copies are made by PrefabMake and then parented under this
                            // manager's transform.
                            obj = PublicMethod.PrefabMake(prefabs[i].body).GetComponent<UpObj>();
                            obj.Parent = CacheTransform;
                            break;
                        default:
                            // Every other system needs ngui_upparent. Without it obj stays null
                            // and the entry is skipped below.
                            if (ngui_upparent != null)
                            {
                                obj = NGUITools.AddChild(ngui_upparent.gameObject, prefabs[i].body).GetComponent<UpObj>();
                            }
                            break;
                    }

                    if (obj == null) continue;

                    // Position and scale are reset first. A Three-dimension object then sits at z
                    // = 25 under its parent, while any other type copies the prefab's local
                    // position.
                    obj.LocalPosition = Vector3.zero;
                    obj.LocalScale = Vector3.one;

                    if (obj.dimensiontype == UpObj.DimensionType.Three)
                    {
                        var pos = obj.LocalPosition;
                        pos.z = 25f;
                        obj.LocalPosition = pos;
                    }
                    else
                    {
                        Vector3 upobjpos = prefabs[i].body.transform.localPosition;
                        obj.LocalPosition = upobjpos;
                    }

                    if (obj.upobjsystem == UpObj.UpObjSystem.OBJECT3D)
                    {
                        // The entry's event list is handed over through a different init call for
                        // each system.
                        obj.Init(prefabs[i].objevents);
                    }
                    else
                    {
                        obj.NGUIInit(prefabs[i].objevents);
                    }

                    // When two prefabs share a tag, only the first is indexed. The later copy is
                    // still created but GetUpObj never returns it.
                    if (!upscreens.ContainsKey(obj.upobjtag))
                    {
                        upscreens.Add(obj.upobjtag, obj);
                    }
                }
            }
        }

        /// <summary>
        /// アップオブジェぐげっちゅ
        /// </summary>
        /// <param name="upobjtag"></param>
        /// <returns></returns>
        public UpObj GetUpObj(string upobjtag)
        {
            //アップ画面発見
            if (upscreens.ContainsKey(upobjtag))
            {
                return upscreens[upobjtag];
            }

            // Every lookup below goes through here, so an unknown tag logs this error once and the
            // callers just skip.
            Debug.LogError(string.Format("アップオブジェタグ[{0}]がありません！", upobjtag));
            return null;
        }

        /// <summary>
        /// アップオブジェクトのイベントを取得
        /// </summary>
        /// <param name="upobjtag"></param>
        /// <param name="objeventtag"></param>
        /// <returns></returns>
        public UpObjEvent GetUpObjEvent(string upobjtag, string objeventtag)
        {
            UpObj upobj = GetUpObj(upobjtag);
            if (upobj != null)
            {
                // A missing event tag logs a second error that names both tags.
                UpObjEvent upobjectevent = upobj.GetUp3DObjEvent(objeventtag);
                if (upobjectevent != null)
                {
                    return upobjectevent;
                }
                else
                {
                    Debug.LogError(string.Format("[{0}]アップオブジェイベントタグ[{1}]がありません！", upobjtag, objeventtag));
                }
            }
            return null;
        }

        /// <summary>
        /// アップオブジェのコンポーネント取得
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="upobjtag"></param>
        /// <param name="objeventtag"></param>
        /// <returns></returns>
        public T GetUpObjComponent<T>(string upobjtag, string objeventtag = "") where T : Component
        {
            UpObj upobj = GetUpObj(upobjtag);
            if (upobj != null)
            {
                // An empty objeventtag means the component on the close-up root; otherwise the
                // component on the named event object is used. A missing event gives null with no
                // further log here.
                if (string.IsNullOrEmpty(objeventtag))
                {
                    return upobj.GetComponent<T>();
                }
                else
                {
                    UpObjEvent upobjectevent = upobj.GetUp3DObjEvent(objeventtag);
                    if (upobjectevent != null)
                    {
                        return upobjectevent.GetComponent<T>();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// アップオブジェのアニメーション再生
        /// </summary>
        /// <param name="upobjtag"></param>
        /// <param name="layer"></param>
        /// <param name="animaname"></param>
        public void UpObjAnimationPlay(string upobjtag, int layer, string animaname)
        {
            UpObj upobj = GetUpObj(upobjtag);
            if (upobj != null)
            {
                upobj.AnimationPlay(layer, animaname);
            }
        }

        /// <summary>
        /// アップオブジェのアニメーションリセット
        /// </summary>
        /// <param name="upobjtag"></param>
        /// <param name="layer"></param>
        /// <param name="animaname"></param>
        public void UpObjAnimationReset(string upobjtag, int layer, string animaname = "リセット")
        {
            UpObj upobj = GetUpObj(upobjtag);
            if (upobj != null)
            {
                upobj.AnimationReset(layer, animaname);
            }
        }

        /// <summary>
        /// カメラ情報受取
        /// </summary>
        /// <param name="upobj"></param>
        void SetCameraData(UpObj upobj)
        {
            // The camera is first parented to the close-up so that the stored position, rotation
            // and FOV are applied relative to it. It is then parented back to the controller's
            // transform.
            camera_con.GetUpCamera.Parent = upobj.CacheTransform;
            camera_con.GetUpCamera.LocalPosition = upobj.GetCameraData.GetPosition;
            camera_con.GetUpCamera.LocalRotation = upobj.GetCameraData.GetQuaternion;
            camera_con.GetUpCamera.FOV = upobj.GetCameraData.GetFOV;
            camera_con.GetUpCamera.Parent = init_obj3d_camera;
        }

        /// <summary>
        /// 表示
        /// </summary>
        /// <param name="upobjtag"></param>
        public void Show(string upobjtag,bool isprevshow)
        {
            // Only the first Show after AllClose switches into close-up mode. Nested shows skip
            // this block while IsUp stays true.
            if (!IsUp)
            {
                IsUp = true;
                //広告切り替え
                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.BannerHide("下段バナー");
                    Singleton<AdManager>.Instance.BannerShow("アップ画面下段バナー");
                }

                manager.GetBgObj.IsColl = true;

                camera_con.IsUpCamera = true;
                camera_con.GetBgCamera.IsUpEffect = true;
                // Bloom settings depend on IsFxProUse, and AllClose restores them through
                // BloomValueInit.
                if (!camera_con.GetUpCamera.IsFxProUse())
                {
                    camera_con.GetUpCamera.SetBloomValue(0.5f, 0f, 2.8f);
                }
                else
                {
                    camera_con.GetUpCamera.SetBloomValue(0.6f, 0f, 2f);
                }

                toolbar.Bottombar.UpClose.SetActive(false, true);
                toolbar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, false);
            }
            // The previous top is hidden unless isprevshow asks to keep it. NGUI and Item
            // close-ups are hidden either way, so only one that is neither NGUI nor Item type can
            // stay visible underneath.
            if (uporders.Count >= 1)
            {
                //いったん消す
                UpObj prevobj = uporders[uporders.Count - 1];

                if (!isprevshow || prevobj.upobjsystem == UpObj.UpObjSystem.NGUI || prevobj.upobjtype == UpObj.UpObjType.Item)
                {
                    prevobj.IsActive = false;
                }
            }

            UpObj upobj = GetUpObj(upobjtag);
            // nowobj is set even when the lookup fails. An unknown tag therefore leaves no current
            // close-up, and joystick rotation stops.
            nowobj = upobj;

            if (upobj != null)
            {
                // Item_Up is skipped while Item_Get is still playing, so picking up an item and
                // showing it do not play both sounds.
                if (!AudioController.IsPlaying("Item_Get"))
                {
                    AudioController.Play("Item_Up");
                }

                // True for NGUI close-ups and false otherwise, unless IsCollLock blocks the write.
                IsColl = upobj.upobjsystem == UpObj.UpObjSystem.NGUI;

                GetUpObjTag = upobjtag;

                if (upobj.dimensiontype == UpObj.DimensionType.Three)
                {
                    // The rotation is reset, so upobjrote starts from zero and the camera data is
                    // applied to an unrotated object.
                    upobj.LocalRotation = Quaternion.identity;
                    upobjrote = upobj.LocalRotation.eulerAngles;
                    SetCameraData(upobj);
                }

                upobj.IsActive = true;

                if(UpShowEvent!=null) UpShowEvent(upobj.upobjtag);

                if (upobj.dimensiontype == UpObj.DimensionType.Three)
                {
                    // Reads the rotation again after UpShowEvent, so joystick rotation continues
                    // from any rotation the show callback applied.
                    upobjrote = nowobj.LocalRotation.eulerAngles;
                    // The joystick is enabled only for 3D close-ups of Item type.
                    manager.GetUIManager.ToolBar.JoyStickActive(upobj.upobjtype == UpObj.UpObjType.Item);
                }
                else
                {
                    manager.GetUIManager.ToolBar.JoyStickActive(false);
                }

                // A tag already in the stack moves to the top, so the stack never holds the same
                // object twice. Example: with [A, B], Show(A) hides B and leaves [B, A].
                if (uporders.Contains(upobj))
                {
                    uporders.Remove(upobj);
                }
                uporders.Add(upobj);
            }
            else
            {
                Debug.LogWarning("アップ画面がないよ！！！");
            }
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Show(string upobjtag)
        {
            // This overload always hides the previous top.
            Show(upobjtag, false);
        }

        /// <summary>
        /// 選択アップ回想
        /// </summary>
        /// <param name="upobjtag"></param>
        public void SelectShow(string upobjtag)
        {
            //一度すべてのアップ画面を消す
            bool isfound = false;

            // Reshows a close-up only if its tag is already in the stack. An empty or unknown tag
            // closes everything.
            if (!string.IsNullOrEmpty(upobjtag))
            {
                for (int i = 0; i < uporders.Count; i++)
                {
                    UpObj obj = uporders[i];

                    if (obj.upobjtag == upobjtag)
                    {
                        Show(upobjtag);
                        isfound = true;
                        break;
                    }
                }
            }

            if (!isfound)
            {
                AllClose();
            }
            else
            {
                // Drops the entries that were hidden when later close-ups opened. Example: with
                // [A, B, C] and only C active, SelectShow(A) gives [B, C, A] with only A active,
                // then [A].
                uporders.RemoveAll(upobj => !upobj.IsActive);
            }
        }

        /// <summary>
        /// 選択アップ回想
        /// </summary>
        public void SelectShow()
        {
            // An empty tag is never found, so this overload always ends in AllClose.
            SelectShow(string.Empty);
        }

        /// <summary>
        /// アップオブジェクトの削除
        /// </summary>
        /// <param name="upobjtag"></param>
        public void RemoveUpObj(string upobjtag)
        {
            // Hides and removes the first entry with the tag without showing another close-up or
            // firing a callback. IsUp and the camera stay unchanged, even if the stack becomes
            // empty.
            if (!string.IsNullOrEmpty(upobjtag))
            {
                for (int i = 0; i < uporders.Count; i++)
                {
                    UpObj obj = uporders[i];

                    if (obj.upobjtag == upobjtag)
                    {
                        obj.IsActive = false;
                        uporders.Remove(obj);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 一つ前のアップオブジェ
        /// </summary>
        public void PrevUpShow(string upobjtag)
        {
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            // With two or more entries, the top is hidden and removed, UpCloseEvent may stop the
            // reshow, and otherwise the new top is shown again through Show. With one entry or
            // none, it falls through to AllClose.
            bool iserr = false;

            GetUpObjTag = string.Empty;
            nowobj = null;

            //最後の1つ以外はシーンを戻す
            if (uporders.Count > 1)
            {
                //最後を消して次のシーンを見せる
                UpObj closeobj = uporders[uporders.Count - 1];
                closeobj.IsActive = false;

                if (UpCloseEvent != null) iserr = UpCloseEvent(closeobj.upobjtag);

                // Matches by transform rather than by position in the list.
                uporders.RemoveAll(uporder => uporder.CacheTransform == closeobj.CacheTransform);

                if (!iserr)
                {
                    // At least one entry is left here, because there were two or more and the
                    // stack never holds the same object twice.
                    UpObj nextobj = uporders[uporders.Count - 1];
                    Show(nextobj.upobjtag);
                }
            }
            else
            {
                AllClose();
            }
        }

        /// <summary>
        /// 全部消す
        /// </summary>
        public void AllClose(bool isevent = false)
        {
            // alluporder keeps the top entry from before Clear, so UpAllCloseEvent reports the
            // last close-up shown. The callback is skipped when the stack was already empty.
            UpObj alluporder = null;
            if (uporders.Count > 0)
            {
                alluporder = uporders[uporders.Count - 1];
                uporders.ForEach(uporder =>
                {
                    uporder.IsActive = false;
                });
                uporders.Clear();
            }

            IsUp = false;

            //広告切り替え
            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.BannerHide("アップ画面下段バナー");

                Singleton<AdManager>.Instance.BannerShow("下段バナー");
            }

            manager.GetUIManager.ToolBar.JoyStickActive(false);

            // When isevent is true, item frames and background collision are left as they are.
            if (!isevent)
            {
                manager.GetItem.AllItemDisableFrame();
                manager.GetBgObj.IsColl = false;
            }

            camera_con.IsUpCamera = false;

            toolbar.Bottombar.UpClose.SetActive(false, false);

            camera_con.GetBgCamera.IsUpEffect = false;
            camera_con.GetUpCamera.BloomValueInit();

            // In Loop mode every arrow comes back at once. Otherwise the toolbar decides which
            // bottom-bar elements to show.
            if (toolbar.GetArrowActionType == ArrowActionType.Loop)
            {
                toolbar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
            }
            else
            {
                toolbar.BottombarActiveSwitch();
            }

            if (UpAllCloseEvent != null && alluporder != null)
                UpAllCloseEvent(alluporder.upobjtag);
        }

        /// <summary>
        /// プレハブ管理クラス
        /// </summary>
        [System.Serializable]
        public class PrefabObj
        {
            /// <summary>
            /// Inspectorで編集する、upobjプレハブタグ
            /// </summary>
            [SerializeField] public string upobjtag;

            /// <summary>
            /// UpObj
            /// </summary>
            [HideInInspector, SerializeField] public GameObject body;

            /// <summary>
            /// リストの編集
            /// </summary>
            [SerializeField] public bool istaglist_foldout;

            /// <summary>
            /// 削除リストへの移動
            /// </summary>
            [HideInInspector, SerializeField] public bool isdelete;

            /// <summary>
            /// foldout
            /// </summary>
            [HideInInspector, SerializeField] public bool isfoldout;

            /// <summary>
            /// アイテム・持ち運びタグリスト
            /// </summary>
            [SerializeField] public List<string> taglist = new List<string>();

            /// <summary>
            /// アップオブジェクトのイベントリスト
            /// </summary>
            [SerializeField] public List<ObjEvent> objevents = new List<ObjEvent>();

            /// <summary>
            /// オブジェクトのイベントClass
            /// </summary>
            [System.Serializable]
            public class ObjEvent
            {
                /// <summary>
                /// タグ
                /// </summary>
                [SerializeField] public string objeventtag;

                /// <summary>
                /// アップオブジェクトタグ
                /// </summary>
                [SerializeField] public string upobjeventtag;

                /// <summary>
                /// ローカル削除
                /// </summary>
                [SerializeField] public bool isdelete;

                /// <summary>
                /// foldout
                /// </summary>
                [SerializeField] public bool isfoldout;

                /// <summary>
                /// These hidden event lists belong to each object event. Create passes them to the
                /// UpObj as part of objevents.
                /// </summary>
                [HideInInspector, SerializeField] public List<EventDelegate> downevent = new List<EventDelegate>();
                [HideInInspector, SerializeField] public List<EventDelegate> upevent = new List<EventDelegate>();
                [HideInInspector, SerializeField] public List<EventDelegate> moveevent = new List<EventDelegate>();
                [HideInInspector, SerializeField] public List<EventDelegate> movedevent = new List<EventDelegate>();
            }
        }
    }
}
