/*
 * Represents one close-up screen. It carries the close-up camera's position, rotation and field of
 * view, the list of its child UpObjEvents, and Animator playback. NGUIInit rebuilds that child
 * list, appends event delegates from prefab data to the children whose tags match, then hides the
 * object. Init runs NGUIInit and then moves every child event onto the "UpObj" layer. Lookups by
 * tag return the first child whose eventtag matches, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameExtention;
using UnityEngine;

namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/UpScreen/UpObj")]
    /// <summary>
    /// アップオブジェクト(アップ画面1枚)
    /// </summary>
    public class UpObj : BaseObject
    {
        public enum UpObjSystem { OBJECT3D, NGUI }

        public enum UpObjType { Normal, Item }

        public enum DimensionType { Two, Three }

        /// <summary>
        /// With Flags, the default X | Y equals 3, meaning both axes.
        /// </summary>
        [Flags]
        public enum RoteAxis { X = 0x1, Y = 0x2 }

        /// <summary>
        /// アップカメラの位置・回転・画角
        /// </summary>
        [Serializable]
        public class CameraData
        {
            public Vector3 position;
            public Vector3 rotation;
            public float fov = 60f;

            public Vector3 GetPosition { get { return position; } }
            /// <summary>
            /// rotation holds Euler angles in degrees.
            /// </summary>
            public Quaternion GetQuaternion { get { return Quaternion.Euler(rotation); } }
            public float GetFOV { get { return fov; } }
        }

        /// <summary>
        /// アップオブジェクトタグ
        /// </summary>
        public string upobjtag;
        public UpObjSystem upobjsystem;
        public UpObjType upobjtype;
        public DimensionType dimensiontype;

        /// <summary>
        /// ジョイスティックで回す軸
        /// </summary>
        public RoteAxis roteaxis = RoteAxis.X | RoteAxis.Y;

        [SerializeField] CameraData cameradata = new CameraData();

        /// <summary>
        /// 子のアップオブジェイベント
        /// </summary>
        [HideInInspector, SerializeField] List<UpObjEvent> upobjevents = new List<UpObjEvent>();

        private Animator anima;

        public CameraData GetCameraData
        {
            get { return cameradata; }
        }

        public Vector3 LocalScale
        {
            get { return CacheTransform.localScale; }
            set { CacheTransform.localScale = value; }
        }

        private Animator Anima
        {
            get
            {
                // Fetched once and cached on first use.
                if (anima == null) anima = GetComponent<Animator>();
                return anima;
            }
        }

        /// <summary>
        /// エディター機能 子のイベントを登録
        /// </summary>
        public void EditorInit()
        {
            // Passing true includes inactive children.
            upobjevents = GetComponentsInChildren<UpObjEvent>(true).ToList();
        }

        /// <summary>
        /// 3Dアップオブジェの初期化
        /// </summary>
        /// <param name="objevents"></param>
        public void Init(List<UpScreenManager.PrefabObj.ObjEvent> objevents)
        {
            NGUIInit(objevents);
            upobjevents.ForEach(upobjevent => upobjevent.CacheGameObject.layer = LayerMask.NameToLayer("UpObj"));
        }

        /// <summary>
        /// 初期化 objeventtagのイベントにイベントリストを渡して非表示
        /// </summary>
        /// <param name="objevents"></param>
        public void NGUIInit(List<UpScreenManager.PrefabObj.ObjEvent> objevents)
        {
            EditorInit();
            foreach (var objevent in objevents)
            {
                UpObjEvent upobjevent = GetUp3DObjEvent(objevent.objeventtag);
                // Prefab events whose tag matches no child are skipped.
                if (upobjevent == null) continue;

                // The lists are appended, not replaced, so each call adds the prefab's delegates
                // again.
                upobjevent.downevent.AddRange(objevent.downevent);
                upobjevent.upevent.AddRange(objevent.upevent);
                upobjevent.moveevent.AddRange(objevent.moveevent);
                upobjevent.movedevent.AddRange(objevent.movedevent);
            }
            IsActive = false;
        }

        /// <summary>
        /// タグからイベント取得
        /// </summary>
        /// <param name="eventtag"></param>
        /// <returns></returns>
        public UpObjEvent GetUp3DObjEvent(string eventtag)
        {
            return upobjevents.Find(upobjevent => upobjevent.eventtag == eventtag);
        }

        public void AnimationPlay(int layer, string animaname)
        {
            Anima.Play(animaname, layer);
        }

        public void AnimationReset(int layer, string animaname)
        {
            // Passes normalized time 0, so the state plays from its beginning. AnimationPlay
            // leaves the start time to the Animator.
            Anima.Play(animaname, layer, 0f);
        }
    }
}
