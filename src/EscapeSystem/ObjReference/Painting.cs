/*
 * Hooks the painting views into the game manager: Init fetches the painting's background collider
 * for IsColl2D and registers five tap tags. Each tag is bound to a handler that shows the up
 * screen under that same tag. The handlers keep no state of their own, so each tag passed to
 * SetEvent must match the one its handler passes to Show, including the view behind the center
 * painting.
 */
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference
{
    /// <summary>
    /// 絵画参照
    /// </summary>
    public class Painting : MonoBehaviour, IReference
    {
        private BaseGameManager manager;
        private Collider2D coll2d;

        /// <summary>
        /// collider
        /// </summary>
        public bool IsColl2D { get { return coll2d.enabled; } set { coll2d.enabled = value; } }

        /// <summary>
        /// Must run before IsColl2D is read or set, since coll2d is only assigned here.
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("絵画");

            manager.GetCommonMethod.SetEvent("絵画", OnPainting);
            manager.GetCommonMethod.SetEvent("左の絵画", OnPaintingLeft);
            manager.GetCommonMethod.SetEvent("中央の絵画", OnPaintingCenter);
            manager.GetCommonMethod.SetEvent("右の絵画", OnPaintingRight);
            manager.GetCommonMethod.SetEvent("中央の絵画の裏", OnPaintingCenterBack);
        }

        public void UpShow(string upobjtag)
        {}

        public void UpClose(string upobjtag)
        {}

        public void UpAllClose(string upobjtag)
        {}

        public void OnPainting()
        {
            manager.GetUpScreen.Show("絵画");
        }

        public void OnPaintingLeft()
        {
            manager.GetUpScreen.Show("左の絵画");
        }

        public void OnPaintingCenter()
        {
            manager.GetUpScreen.Show("中央の絵画");
        }

        public void OnPaintingRight()
        {
            manager.GetUpScreen.Show("右の絵画");
        }

        public void OnPaintingCenterBack()
        {
            manager.GetUpScreen.Show("中央の絵画の裏");
        }
    }
}
