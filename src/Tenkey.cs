/*
 * Handles a number pad made of UpObjEvent keys. Digit keys append to pushkeys, and any key whose
 * number is 10 or more passes the collected list to the delegate set by SetEvent. Two lamps,
 * indexed by TenkeyLamp, give feedback, and ITenkeyLampActive flashes one for 0.15 seconds with a
 * sound. Only Init clears the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// テンキーの処理クラス
/// </summary>
public class Tenkey : MonoBehaviour{
    public delegate void PushedKeyCheck(List<int> pushedkeys);
    protected PushedKeyCheck pushedkey_delegate;

    public enum TenkeyLamp { 
        Red,
        Green,
    }

    [SerializeField]
    protected List<EscapeSystem.UpObjEvent> tenkeylamps;
    protected List<int> pushkeys = new List<int>();

    /// <summary>
    /// 全データ初期化
    /// </summary>
    public virtual void Init(){
        pushkeys.Clear();
    }

    /// <summary>
    /// テンキーのキーを押したときの呼び出し
    /// </summary>
    /// <param name="key">発生元のゲームオブジェクト</param>
    public virtual void OnTenKey(EscapeSystem.UpObjEvent key) {
        int number = 0;
        // The key number is the object name with "Key" removed, so "Key7" gives 7. A name that
        // fails to parse leaves 0 and is recorded as the digit 0.
        int.TryParse(key.ObjName.Replace("Key", string.Empty), out number);
        AudioController.Play("Tenkey_Btn");
        key.AnimationPlay(0, "押す");

        if(number < 10){
            pushkeys.Add(number);
        } else {
            // The delegate receives the list itself, and the list is not cleared here.
            if(pushedkey_delegate != null) pushedkey_delegate(pushkeys);
        }
    }

    public virtual void UpTenKey(EscapeSystem.UpObjEvent key) {
        key.AnimationPlay(0, "離す");
    }

    /// <summary>
    /// 最後まで入力完了した時のイベント
    /// </summary>
    /// <param name="pushedevent">デリゲート(テンキー入力データ)</param>
    public void SetEvent(PushedKeyCheck pushedevent) {
        pushedkey_delegate = pushedevent;
    }

    /// <summary>
    /// テンキーのランプ・エフェクトオンオフ処理
    /// </summary>
    /// <param name="index">演出のインデックス</param>
    /// <returns>テンキーランプオフコルーチン</returns>
    public IEnumerator ITenkeyLampActive(TenkeyLamp index){
        // With no lamps assigned, the flash does nothing and plays no sound.
        if(tenkeylamps.Count == 0) yield break;

        //ランプオン
        SetLampActive(index, true);
        yield return new WaitForSeconds(0.15f);

        //ランプオフ
        SetLampActive(index, false);
    }

    /// <summary>
    /// テンキーのランプ・エフェクトオンオフ処理
    /// </summary>
    /// <param name="index">演出のインデックス</param>
    /// <param name="isactive">アクティブ状態(オンオフの切り替え)</param>
    public void SetLampActive(TenkeyLamp index, bool isactive){
        if(tenkeylamps.Count == 0) return;

        // The enum value is the list index (Red 0, Green 1), so tenkeylamps needs both entries in
        // that order.
        tenkeylamps[(int)index].IsActive = isactive;
        if(isactive) {
            string sename = index == TenkeyLamp.Red ? "Tenkey_Error" : "Tenkey_Open";
            AudioController.Play(sename);
        }
    }
}
