/*
 * Records ten-key input. Pressing a key moves the shared press effect under that key, plays a tap
 * and appends the key's number to pushkeys. It then hands the whole list to the callback from
 * SetEvent, which decides when input is complete. Only one held key is tracked: repeat presses of
 * it are ignored, and only its own release hides the effect. Init clears the recorded input.
 * IAlertActive flashes the alert effect for half a second and then calls its callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// テンキーの処理クラス
/// </summary>
public class Tablet : MonoBehaviour{
    public delegate void PushedKeyCheck(List<int> pushedkeys);
    protected PushedKeyCheck pushedkey_delegate;

    public enum Effect { 
        Alert,
        Answer,
    }

    [SerializeField]
    private List<GameObject> effects;
    [SerializeField]
    private Transform pusheffect;
    private EscapeSystem.UpObjEvent pushedkey;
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
    public virtual void OnKey(EscapeSystem.UpObjEvent key) {
        // A second press of the key already held is ignored, so it is not recorded twice.
        if(pushedkey == key) return;

        pushedkey = key;
        pusheffect.parent = key.CacheTransform;
        pusheffect.localPosition = Vector3.zero;
        int number = 0;
        // "Key7" parses to 7; a name that fails to parse records 0.
        int.TryParse(key.ObjName.Replace("Key", string.Empty), out number);

        AudioController.Play("St07_Tap");
        pusheffect.SetActive(true);
        // The list keeps growing until Init clears it.
        pushkeys.Add(number);
        if(pushedkey_delegate != null) pushedkey_delegate(pushkeys);
    }

    public virtual void UpKey(EscapeSystem.UpObjEvent key) {
        if(pushedkey != key) return;
        pushedkey = null;
        pusheffect.SetActive(false);
    }

    /// <summary>
    /// 最後まで入力完了した時のイベント
    /// </summary>
    /// <param name="pushedevent">デリゲート(テンキー入力データ)</param>
    public void SetEvent(PushedKeyCheck pushedevent) {
        pushedkey_delegate = pushedevent;
    }

    /// <summary>
    /// テンキーのランプ・エフェクト関係の制御
    /// </summary>
    /// <param name="callback">演出終了時のコールバック</param>
    public IEnumerator IAlertActive(Action callback){
        // With no effects configured, the coroutine ends without calling the callback.
        if(effects.Count == 0) yield break;

        //エラーエフェクとオン
        if(pusheffect.gameObject.activeSelf) pusheffect.SetActive(false);
        SetEffectActive(Effect.Alert, true);
        yield return new WaitForSeconds(0.5f);

        //エラーエフェクとオフ
        SetEffectActive(Effect.Alert, false);
        if(callback != null) callback();
    }

    public void SetEffectActive(Effect index, bool isactive){
        if(effects.Count == 0) return;

        // The enum value is the list index: Alert is 0, Answer is 1. Answer plays the
        // "Tenkey_Open" sound.
        effects[(int)index].SetActive(isactive);
        if(isactive) {
            string sename = index == Effect.Alert ? "Tenkey_Error" : "Tenkey_Open";
            AudioController.Play(sename);
        }
    }
}
