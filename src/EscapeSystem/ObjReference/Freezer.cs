/*
 * Runs the fridge close-up as a small state machine over five upper-screen objects: closed top,
 * closed bottom, open top, open bottom and both open. Init and OnFreezer reset to the closed state
 * by hiding every object whose tag contains 状態. The two door handlers then swap which objects are
 * visible. Both handlers index the list directly, so Init must have added all five entries, in
 * this order, before any door event fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem.ObjReference {
    /// <summary>
    /// 冷蔵庫クラス
    /// </summary>
    public class Freezer : MonoBehaviour, IReference {
        [Flags]
        private enum Flags {
            TopOpen     = 0x1, 
            BottomOpen  = 0x2,
            AllOpen     = TopOpen | BottomOpen,
        };
        private BaseGameManager manager;
        private Collider2D coll2d;
        /// <summary>
        /// Fixed order that the handlers rely on: 0 closed top, 1 closed bottom, 2 open top, 3 open
        /// bottom, 4 both open.
        /// </summary>
        private List<UpObjEvent> updoors = new List<UpObjEvent>();
        private Flags flags;


        /// <summary>
        /// 2Dコライダーのオン・オフ
        /// </summary>
        public bool IsColl2D {
            get { return coll2d.enabled; }
            set { coll2d.enabled = value; }
        }

        /// <summary>
        /// Reports whether the open-top object is shown; it is false while the list has fewer than
        /// two entries.
        /// </summary>
        public bool IsUpDoor {
            get { 
                if (updoors.Count < 2) return false;
                return updoors[2].IsActive; 
            }
        }

        /// <summary>
        /// Same check for the open-bottom object at index 3.
        /// </summary>
        public bool IsBottomDoor {
            get { 
                if (updoors.Count < 3) return false;
                return updoors[3].IsActive; 
            }
        }


        public void Init(BaseGameManager _manager) {
            manager = _manager;
            coll2d = manager.GetBgObj.GetBgObjColl2D("冷蔵庫");
            updoors.Add(manager.GetUpScreen.GetUpObjEvent("冷蔵庫", "冷蔵庫の上扉"));
            updoors.Add(manager.GetUpScreen.GetUpObjEvent("冷蔵庫", "冷蔵庫の下扉"));
            updoors.Add(manager.GetUpScreen.GetUpObjEvent("冷蔵庫", "冷蔵庫の上扉(開いてる状態)"));
            updoors.Add(manager.GetUpScreen.GetUpObjEvent("冷蔵庫", "冷蔵庫の下扉(開いてる状態)"));
            updoors.Add(manager.GetUpScreen.GetUpObjEvent("冷蔵庫", "冷蔵庫の扉(両開き状態)"));
            // After this only the closed top and the closed bottom objects are visible.
            updoors.ForEach(delegate(UpObjEvent updoor) {
                updoor.IsActive = !updoor.eventtag.Contains("状態");    //タグに状態がついていたら非表示にする
            });
            manager.GetCommonMethod.SetEvent("冷蔵庫", new MethodEvent(OnFreezer));
            manager.GetCommonMethod.SetEvent("冷蔵庫の上扉(開ける)", new MethodEvent(OnFreezerTop));
            manager.GetCommonMethod.SetEvent("冷蔵庫の下扉(開ける)", new MethodEvent(OnFreezerBottom));
        }

        public void UpShow(string upobjtag) {}
        public void UpClose(string upobjtag) {}
        public void UpAllClose(string upobjtag) {}

        /// <summary>
        /// 冷蔵庫
        /// </summary>
        public void OnFreezer(){
            // Reopening the fridge view always starts with both doors drawn closed, whatever state
            // was left before.
            updoors.ForEach(delegate(UpObjEvent updoor) {
                updoor.IsActive = !updoor.eventtag.Contains("状態");    //タグに状態がついていたら非表示
            });
            manager.GetUpScreen.Show("冷蔵庫");
        }

        /// <summary>
        /// 冷蔵庫の上扉
        /// </summary>
        public void OnFreezerTop(){
            // The top counts as closed when neither open-top nor both-open is shown. The closed
            // top is hidden, and either open-top appears or, if the bottom is already open alone,
            // that object is replaced by both-open.
            if(!updoors[2].IsActive && !updoors[4].IsActive){
                updoors[0].IsActive = false;
                if(updoors[3].IsActive){
                    updoors[3].IsActive = false;
                    updoors[4].IsActive = true;
                }else{
                    updoors[2].IsActive = true;
                }
            }else{
                // Closing the top hides open-top and both-open, and open-bottom takes both-open's
                // old state. From both open, a tap leaves objects 0 and 3 shown and 2 and 4
                // hidden.
                updoors[0].IsActive = true;
                updoors[2].IsActive = false;
                updoors[3].IsActive = updoors[4].IsActive;
                updoors[4].IsActive = false;
            }
        }

        /// <summary>
        /// 冷蔵庫の下扉
        /// </summary>
        public void OnFreezerBottom(){
            // Mirror of OnFreezerTop, with indexes 1 and 3 in place of 0 and 2. For example, with
            // the top open alone, a tap hides 1 and 2 and shows 4.
            if(!updoors[3].IsActive && !updoors[4].IsActive){
                updoors[1].IsActive = false;
                if(updoors[2].IsActive){
                    updoors[2].IsActive = false;
                    updoors[4].IsActive = true;
                }else{
                    updoors[3].IsActive = true;
                }
            }else{
                updoors[1].IsActive = true;
                updoors[3].IsActive = false;
                updoors[2].IsActive = updoors[4].IsActive;
                updoors[4].IsActive = false;
            }
        }

        private void FreezerDoorOpen(){

        }
    }
}
