/*
 * Drives the sofa close-up, where the cushion switches between a normal object and a moved object.
 * Init and OnSofa reset so that only the normal cushion is visible, hiding any object whose tag
 * contains 状態. OnSofaCushion then flips the visibility of both objects. Because exactly one of the
 * two is visible after a reset, each flip swaps them.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference {
    /// <summary>
    /// ソファクラス
    /// </summary>
    public class Sofa : MonoBehaviour, IReference {
        private BaseGameManager manager;
        private Collider2D coll2d;
        /// <summary>
        /// Index 0 is the cushion in place and index 1 is the moved cushion.
        /// </summary>
        private List<UpObjEvent> cushions = new List<UpObjEvent>();

        /// <summary>
        /// 2Dコライダーのオン・オフ
        /// </summary>
        public bool IsColl2D {
            get { return coll2d.enabled; }
            set { coll2d.enabled = value; }
        }

        // ------------------------------
        // 初期化
        // ------------------------------
        public void Init(BaseGameManager _manager){
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("ソファ");
            cushions.Add(manager.GetUpScreen.GetUpObjEvent("ソファ", "ソファのクッション"));
            cushions.Add(manager.GetUpScreen.GetUpObjEvent("ソファ", "クッション(移動した状態)"));
            cushions.ForEach(delegate(UpObjEvent cushion) {
                cushion.IsActive = !cushion.eventtag.Contains("状態");
            });
            manager.GetCommonMethod.SetEvent("ソファ", new MethodEvent(OnSofa));
            manager.GetCommonMethod.SetEvent("ソファのクッション", new MethodEvent(OnSofaCushion));
        }


        // ------------------------------
        // 上画面の演出用リース関数
        // ------------------------------
        public void UpShow(string upobjtag) {}
        public void UpClose(string upobjtag) {}
        public void UpAllClose(string upobjtag) {}

        /// <summary>
        /// ソファ
        /// </summary>
        public void OnSofa(){
            // The reset runs before Show, so the sofa view always opens with the cushion back in
            // place.
            cushions.ForEach(delegate(UpObjEvent cushion) {
                cushion.IsActive = !cushion.eventtag.Contains("状態");
            });
            manager.GetUpScreen.Show("ソファ");
        }

        /// <summary>
        /// ソファのクッション
        /// </summary>
        public void OnSofaCushion(){
            // Each entry is flipped rather than set: from (shown, hidden) one tap gives (hidden,
            // shown), and a second tap restores it.
            cushions.ForEach(delegate(UpObjEvent cushion) {
                cushion.IsActive = !cushion.IsActive;
            });
        }
    }
}
