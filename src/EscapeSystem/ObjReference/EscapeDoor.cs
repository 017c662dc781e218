/*
 * Drives the escape door's Animator and shows the stage-clear screen when the opening animation
 * ends, either at once or after a camera fade. Init must run first: it reads two PlayerPrefs
 * settings, finds the door object through the manager and registers animation-end handlers on its
 * AddEventDelegate and AddEventSystem components. Open turns the UI camera off, and the
 * stage-clear path turns it back on. SetHalfOpen stores a callback that runs when the half-open
 * animation event fires. That event also sets a flag that lets HalfOpenWait play the idle loop.
 */
using UnityEngine;
using System.Collections;
using EscapeSystem.ObjReferenceInterface;
using System;

namespace EscapeSystem.ObjReference
{
    public class EscapeDoor : MonoBehaviour, IReference{
        private BaseGameManager manager;
        private Animator anima;
        private BoxCollider2D coll2d;
        private AddEventDelegate addevent;
        private AddEventSystem halfopenevent;
        private Action halfanimaend;
        private bool ishalfopen = false;
        private float fadetime;
        private bool clearanima;

        public bool IsColl2D {
            get { return coll2d.enabled; }
            set { coll2d.enabled = value; }
        }

        public void Init(BaseGameManager _manager){
            // Only the exact value "on" enables the fade path; a missing key falls back to "off".
            clearanima = PlayerPrefs.GetString("clearanima", "off") == "on";
            // The setting holds "min,max", for example "0.5,1.5", which gives a random fade time
            // in that range. A missing key yields an empty string, both parses fail, and fadetime
            // is 0, so there is no fade.
            var time = PlayerPrefs.GetString("fadetime");
            float min = 0.0f, max = 0.0f;
            float.TryParse(time.Split(',')[0], out min);
            if(time.Split(',').Length > 1) float.TryParse(time.Split(',')[1], out max);
            fadetime = UnityEngine.Random.Range(min, max);
            manager = _manager;
            anima = manager.GetBgObj.GetBgObjEvent("01", "脱出ドア").GetComponent<Animator>();
            coll2d = anima.gameObject.GetComponent<BoxCollider2D>();
            addevent = anima.GetComponent<AddEventDelegate>();
            if(addevent != null) addevent.AddEvent(AnimationEnd);
            halfopenevent = anima.GetComponent<AddEventSystem>();
            if(halfopenevent != null) halfopenevent.AddEvent(HalfOpenFinish);
        }

        public void UpShow(string upobjtag) {}
        public void UpClose(string upobjtag) {}
        public void UpAllClose(string upobjtag) {}

        public void Open(bool isfirst = true){
            anima.Play(isfirst ? "ドア開く" : "途中からドア開く");
            // The UI camera stays off while the door animates; AnimationEnd or IFade turns it back
            // on.
            manager.GetUIManager.GetUICamera.cachedCamera.enabled = false;
        }

        public void SetHalfOpen(Action finished) {
            anima.Play("半開き");
            halfanimaend = finished;
        }

        private void AnimationEnd(){
            // Both conditions must hold. With fadetime 0 or clearanima off, stage clear starts at
            // once.
            if(fadetime > 0 && clearanima) {
                StartCoroutine(IFade());
            } else {
                manager.GetBgObj.ActiveStage("ステージクリア", "ステージクリア");
                manager.GetUIManager.GetUICamera.cachedCamera.enabled = true;
                manager.GetUIManager.GetStageClear.EventStart();
            }
        }

        public void HalfOpenWait() {
            // Plays nothing until HalfOpenFinish has run once, and nothing while the door object
            // is inactive in the hierarchy.
            if(ishalfopen && gameObject.activeInHierarchy) anima.Play("半開き(待機)");
        }

        private void HalfOpenFinish() {
            ishalfopen = true;
            if(halfanimaend != null) {
                halfanimaend();
            }
        }

        private IEnumerator IFade() {
            CameraFade.IsLoadingTextShow = false;
            // Stage clear is shown only after the fade-in coroutine finishes.
            yield return CameraFade.Start(CameraFade.Mode.In, fadetime);
            manager.GetBgObj.ActiveStage("ステージクリア", "ステージクリア");
            manager.GetUIManager.GetUICamera.cachedCamera.enabled = true;
            manager.GetUIManager.GetStageClear.EventStart();
        }
    }
}
