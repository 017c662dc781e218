/*
 * Wires the bed into the game manager: Init fetches the bed's background collider and two cushion
 * objects from the bed's up screen, then registers four tap handlers by tag. The cushion is a
 * two-state toggle kept in upcushions, where index 0 is the lowered cushion and index 1 the raised
 * one. Every handler except the cushion's lowers it before showing a view. Init must run first,
 * since IsColl2D and the handlers read fields it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference
{
    /// <summary>
    /// ベッド参照
    /// </summary>
    public class Bed : MonoBehaviour, IReference
    {
        /// <summary>
        /// ベッド差分
        /// </summary>
        [Flags]
        private enum Flags
        {
            CushionUp   = 1,
        }
        private BaseGameManager manager;
        private Collider2D coll2d;
        private Flags flags;
        private List<UpObjEvent> upcushions = new List<UpObjEvent>();

        /// <summary>
        /// collider
        /// </summary>
        public bool IsColl2D { get { return coll2d.enabled; } set { coll2d.enabled = value; } }

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("ベッド");

            upcushions.Add(manager.GetUpScreen.GetUpObjEvent("ベッド", "ベッドのクッション"));
            upcushions.Add(manager.GetUpScreen.GetUpObjEvent("ベッド", "クッション(上げる)"));
            // Starts lowered: after the two adds Count - 1 is 1, so the raised cushion is hidden.
            upcushions[upcushions.Count - 1].IsActive = false;
            manager.GetCommonMethod.SetEvent("ベッド", OnBed);
            manager.GetCommonMethod.SetEvent("ベッドのクッション", OnCushion);
            manager.GetCommonMethod.SetEvent("ベッドの下", OnUnderBed);
            manager.GetCommonMethod.SetEvent("コンセント", OnConcent);
        }

        public void UpShow(string upobjtag)
        {}

        public void UpClose(string upobjtag)
        {}

        public void UpAllClose(string upobjtag)
        {}

        public void OnBed()
        {
            MoveCushion(false);
            manager.GetUpScreen.Show("ベッド");
        }

        public void OnCushion()
        {
            // Flips the state: while the raised cushion is showing this passes false and lowers
            // it.
            MoveCushion(!upcushions[1].IsActive);
        }

        public void OnUnderBed()
        {
            MoveCushion(false);
            manager.GetUpScreen.Show("ベッドの下");
        }

        public void OnConcent()
        {
            MoveCushion(false);
            manager.GetUpScreen.Show("コンセント");
        }

        private void MoveCushion(bool ismove)
        {
            // Raising turns off the lowered cushion's collision while showing the raised one;
            // lowering reverses both.
            upcushions[0].IsColl = !ismove;
            upcushions[1].IsActive = ismove;
        }
    }
}
