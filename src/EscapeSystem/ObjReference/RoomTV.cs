/*
 * Makes the TV clickable: Init fetches its background collider, which IsColl2D exposes, and
 * registers one event that shows the TV upper-screen view; the IReference Up* methods do nothing.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference {
    public class RoomTV : MonoBehaviour, IReference {
        private BaseGameManager manager;
        private Collider2D coll2d;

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
            // Init must run before IsColl2D is read or set, because coll2d stays null until this
            // assignment.
            coll2d = manager.GetBgObj.GetBgObjColl2D("TV");
            manager.GetCommonMethod.SetEvent("TV", new MethodEvent(OnTV));
        }


        // ------------------------------
        // 上画面の演出用リース関数
        // ------------------------------
        public void UpShow(string upobjtag) {}
        public void UpClose(string upobjtag) {}
        public void UpAllClose(string upobjtag) {}


        /// <summary>
        /// TV
        /// </summary>
        public void OnTV(){
            manager.GetUpScreen.Show("TV");
        }
    }
}
