/*
 * Handles a panel of slider keys. Each release of a numbered key steps that key's slider to the
 * next stop in its Point list, wrapping to the first, and moves the key there. Releasing a key
 * numbered 10 or more instead passes the current stop indices to the callback from SetEvent.
 * Presses play a sound and a press animation. The lamp methods light the red or green lamp with
 * its sound, and ITenkeyLampActive turns it off again after 0.15 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スライダーの処理クラス
/// </summary>
public class SliderTab : MonoBehaviour{
    public delegate void SliderTabCheck(List<int> slidtabs);
    protected SliderTabCheck slidtab_delegate;

    public enum Lamp { 
        Red,
        Green,
    }

    [SerializeField]
    protected List<EscapeSystem.UpObjEvent> tenkeylamps;
    [SerializeField]
    protected List<Renderer> tabs;
    [SerializeField]
    protected List<Point> tabpoints;
    protected List<int> slidertabs = new List<int>();

    void OnEnable(){
        // Filled with zeros only on the first enable, one per Point entry, so slider positions
        // survive later disable and enable cycles.
        if(slidertabs.Count == 0){
            for(int i = 0; i < tabpoints.Count; i++){
                slidertabs.Add(0);
            }
        }
    }

    public virtual void OnSliderTab(EscapeSystem.UpObjEvent key) {
        int number = 0;
        int.TryParse(key.ObjName.Replace("Key", string.Empty), out number);
        AudioController.Play("Tenkey_Btn");
        key.AnimationPlay(0, "押す");
    }

    public virtual void UpSliderTab(EscapeSystem.UpObjEvent key) {
        int number = 0;
        int.TryParse(key.ObjName.Replace("Key", string.Empty), out number);
        key.AnimationPlay(0, "離す");

        // Names such as "Key2" are one-based and are decremented to an index, so Key2 moves slider
        // 1.
        if(number < 10){
            number--;
            // With three stops, repeated releases give 0, 1, 2, 0.
            slidertabs[number] = slidertabs[number] < tabpoints[number].points.Count - 1 ? slidertabs[number] + 1 : 0;
            key.Position = tabpoints[number].points[slidertabs[number]].position;
        } else {
            // The callback receives the live list, not a copy made here.
            if(slidtab_delegate != null) slidtab_delegate(slidertabs);
        }
    }

    public void MovedSliderTab(EscapeSystem.UpObjEvent key) {
        key.AnimationPlay(0, "離す");
    }

    public void SetEvent(SliderTabCheck pushedevent) {
        slidtab_delegate = pushedevent;
    }

    /// <summary>
    /// テンキーのランプ・エフェクトオンオフ処理
    /// </summary>
    /// <param name="index">演出のインデックス</param>
    /// <returns>テンキーランプオフコルーチン</returns>
    public IEnumerator ITenkeyLampActive(Lamp index){
        // With no lamps configured, the coroutine ends at once and plays no sound.
        if(tenkeylamps.Count == 0) yield break;

        //エラーランプオン
        SetLampActive(index, true);
        yield return new WaitForSeconds(0.15f);

        //エラーランプオフ
        SetLampActive(index, false);
    }

    /// <summary>
    /// テンキーのランプ・エフェクトオンオフ処理
    /// </summary>
    /// <param name="index">演出のインデックス</param>
    /// <param name="isactive">アクティブ状態(オンオフの切り替え)</param>
    public void SetLampActive(Lamp index, bool isactive){
        if(tenkeylamps.Count == 0) return;

        // The enum value is the list index: Red is 0, Green is 1.
        tenkeylamps[(int)index].IsActive = isactive;
        if(isactive) {
            string sename = index == Lamp.Red ? "Tenkey_Error" : "Tenkey_Open";
            AudioController.Play(sename);
        }
    }

    /// <summary>
    /// Holds the stop transforms for one slider, in the order the slider cycles through them.
    /// </summary>
    [System.Serializable]
    public class Point {
        public List<Transform> points;
    }
}
