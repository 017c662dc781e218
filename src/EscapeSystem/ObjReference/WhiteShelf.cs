/*
 * Connects the white shelf and its drawer to the game manager: Init stores the shelf's background
 * collider for IsColl2D and registers three tags. Each tag maps to a handler that shows the up
 * screen of the same name. The drawer has two views, one for opening it and one looking down into
 * it, kept as separate tags so each can be shown on its own.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference
{
    /// <summary>
    /// 白い棚参照
    /// </summary>
    public class WhiteShelf : MonoBehaviour, IReference
    {
        private BaseGameManager manager;
        private Collider2D coll2d;

        /// <summary>
        /// collider
        /// </summary>
        public bool IsColl2D { get { return coll2d.enabled; } set { coll2d.enabled = value; } }

        /// <summary>
        /// Run this before touching IsColl2D.
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("白い棚");

            manager.GetCommonMethod.SetEvent("白い棚", OnWhiteShelf);
            manager.GetCommonMethod.SetEvent("白い棚の引き出し(開ける)", OnOpenDrawer);
            manager.GetCommonMethod.SetEvent("白い棚の引き出し(俯瞰)", OnOverDrawer);
        }

        public void UpShow(string upobjtag)
        {}

        public void UpClose(string upobjtag)
        {}

        public void UpAllClose(string upobjtag)
        {}

        public void OnWhiteShelf()
        {
            manager.GetUpScreen.Show("白い棚");
        }

        /// <summary>
        /// 引き出し("開ける"表示)
        /// </summary>
        public void OnOpenDrawer()
        {
            manager.GetUpScreen.Show("白い棚の引き出し(開ける)");
        }

        /// <summary>
        /// 引き出し("見下ろす"表示)
        /// </summary>
        public void OnOverDrawer()
        {
            manager.GetUpScreen.Show("白い棚の引き出し(俯瞰)");
        }
    }
}
