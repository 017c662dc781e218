/*
 * Wires the counter's background collider and six click events so that each one shows its own
 * upper-screen view, found by the same tag it was registered under. Init has to run first: until
 * then manager and coll2d are null, so IsColl2D and every handler would throw. The Up* methods are
 * empty members that IReference requires.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;


namespace EscapeSystem.ObjReference {
    public class Counter : MonoBehaviour, IReference {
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
            // The collider belongs to the background object keyed by the counter tag, and IsColl2D
            // turns it on or off to make the counter clickable or not.
            coll2d = manager.GetBgObj.GetBgObjColl2D("カウンター");
            // Each event tag is the same string its handler passes to Show, so renaming one side
            // alone breaks that view.
            manager.GetCommonMethod.SetEvent("カウンター", new MethodEvent(OnCounter));
            manager.GetCommonMethod.SetEvent("カウンターの椅子", new MethodEvent(OnChair));
            manager.GetCommonMethod.SetEvent("カウンターの棚", new MethodEvent(OnShelf));
            manager.GetCommonMethod.SetEvent("カウンターのシンク", new MethodEvent(OnSink));
            manager.GetCommonMethod.SetEvent("カウンターのシンク(俯瞰)", new MethodEvent(OnOverSink));
            manager.GetCommonMethod.SetEvent("カウンターのIH", new MethodEvent(OnIHCooking));
        }


        // ------------------------------
        // 上画面の演出用リース関数
        // ------------------------------
        public void UpShow(string upobjtag) {}
        public void UpClose(string upobjtag) {}
        public void UpAllClose(string upobjtag) {}


        public void OnCounter(){
            manager.GetUpScreen.Show("カウンター");
        }

        public void OnChair(){
            manager.GetUpScreen.Show("カウンターの椅子");
        }

        public void OnShelf(){
            manager.GetUpScreen.Show("カウンターの棚");
        }

        public void OnSink(){
            manager.GetUpScreen.Show("カウンターのシンク");
        }   

        public void OnOverSink(){
            manager.GetUpScreen.Show("カウンターのシンク(俯瞰)");
        }

        public void OnIHCooking(){
            manager.GetUpScreen.Show("カウンターのIH");
        }
    }
}
