/*
 * Registers the black shelf's tap handler by tag with the game manager and keeps its background
 * collider so IsColl2D can switch it. Init must run first, since both the collider and the manager
 * are set there.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference
{
    /// <summary>
    /// 黒い棚参照
    /// </summary>
    public class BlackShelf : MonoBehaviour, IReference
    {
        private BaseGameManager manager;
        private Collider2D coll2d;

        /// <summary>
        /// collider
        /// </summary>
        public bool IsColl2D { get { return coll2d.enabled; } set { coll2d.enabled = value; } }

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("黒い棚");

            manager.GetCommonMethod.SetEvent("黒い棚", OnBlackShelf);
        }

        public void UpShow(string upobjtag)
        {}

        public void UpClose(string upobjtag)
        {}

        public void UpAllClose(string upobjtag)
        {}

        public void OnBlackShelf()
        {
            // Opens the up screen under the same tag the handler was registered with.
            manager.GetUpScreen.Show("黒い棚");
        }
    }
}
