/*
 * Wires stage 13's puzzle chain onto BaseGameManager. During IInit it looks up scene objects by
 * screen and tag and registers the drawer handler; the public On* handlers, fired from scene
 * events, then move the puzzle forward through session flags. The two scissor halves are picked up
 * separately and combined into whole scissors, which cut free the door key. The remote turns on
 * the TV CM only while the TV close-up on background 04 is shown, and the drawer keypad sets the
 * 解錠 flag that lets the drawer open. The up-screen show and close overrides keep the TVアップ flag
 * and the CM visibility in step with what is on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EscapeSystem;
using UnityEngine;

/// <summary>
/// ゲーム13ステージ　
/// </summary>
public class GameStage13 : BaseGameManager {

    #region BindObject

    /// <summary>
    /// Filled in IInit with the background-01 door key object; OnGetDoorKey hides every entry.
    /// </summary>
    private List<IObjEvent> updoorkeys = new List<IObjEvent>();                 //脱出ドアの鍵俯瞰

    private IObjEvent itemrimocon;                                              //TVリモコンアイテム

    /// <summary>
    /// Index 0 is the half at the outlet and index 1 the half in the drawer; the pickup handlers
    /// rely on this order.
    /// </summary>
    private List<IObjEvent> itemscissors = new List<IObjEvent>();             //はさみアイテム

    private IObjEvent tvcm;                                                     //TVcm

    private TenkeyBase.Tenkey2DtoToggle tenkey;                                 //テンキー
    #endregion

    /// <summary>
    /// Expected keypad sequence, checked against the entered keys in TenKeyPushReceiver.
    /// </summary>
    private List<int> answers = new List<int>() { 4, 6, 5, 2, 3, 1, 0 };

    protected override IEnumerator IInit() {

        yield return StartCoroutine(base.IInit());

        // The drawer tap goes through OnOverDrawer, so the keypad gates it until 解錠 is set.
        GetCommonMethod.SetEvent("白い棚の引き出し(俯瞰)", new MethodEvent(OnOverDrawer));

        updoorkeys.Add(GetBgObj.GetBgObjEvent("01", "ドアの鍵"));

        itemrimocon = GetUpScreen.GetUpObjEvent("ソファ", "TVリモコン(アイテム)");

        itemscissors.Add(GetUpScreen.GetUpObjEvent("コンセント", "はさみ(左)"));
        itemscissors.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "はさみ(右)"));

        tvcm = GetUpScreen.GetUpObjEvent("TV", "CM");

        tenkey = GetUpScreen.GetUpObjComponent<TenkeyBase.Tenkey2DtoToggle>("テンキー");
        // Registers TenKeyPushReceiver as the callback that receives each entered key sequence.
        tenkey.Init(TenKeyPushReceiver);

    }

    protected override IEnumerator IFadeEnd() {

        yield return StartCoroutine(base.IFadeEnd());

    }

    protected override void EscapeDoorOpen(bool isfirst = true) {

        //ドアが開く前なら
        if (!Session.GetBoolean("ドアの鍵")) return;

        // Only reached once the ドアの鍵 flag is set; the key is consumed before the base opens the
        // door.
        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");
        base.EscapeDoorOpen();

    }

    /// <summary>
    /// アップ表示時の処理
    /// </summary>
    /// <param name="upobjtag"></param>
    protected override void UpShowEvent(string upobjtag) {

        base.UpShowEvent(upobjtag);

        //アイテム以外のアップならテレビの処理を行う
        if (!upobjtag.Contains("アイテム")) {
            // Close-ups whose tag contains アイテム leave the flag as it was, so inspecting an item
            // over the TV does not clear it; any other close-up sets it true only for TV.
            // OnTVRimocon reads this flag.
            Session.SetBoolean("TVアップ", upobjtag == "TV");
        }

    }

    /// <summary>
    /// アップを閉じる処理、falseならべースが消える
    /// </summary>
    /// <param name="upobjtag"></param>
    /// <returns></returns>
    protected override bool UpCloseEvent(string upobjtag) {

        //TVならテレビを消す
        if (upobjtag == "TV") {
            // Hides the CM when the TV close-up closes, so the TV looks off again and OnTV can
            // turn it back on.
            tvcm.IsActive = false;
        }

        return base.UpCloseEvent(upobjtag);

    }

    protected override void UpAllCloseEvent(string upobjtag) {

        base.UpAllCloseEvent(upobjtag);

        //TVならテレビを消す
        if (upobjtag == "TV") {
            // Same CM reset as UpCloseEvent, for the path that closes all close-ups at once.
            tvcm.IsActive = false;
        }

    }

    #region 鍵ゲット
    /// <summary>
    /// Requires the whole scissors made in OnScissors; without the はさみ(アイテム) flag the tap does
    /// nothing.
    /// </summary>
    public void OnGetDoorKey() {

        //ハサミを持ってるなら
        if (!Session.GetBoolean("はさみ(アイテム)")) return;

        AudioController.Play("Cut");
        GetItem.ItemUsed("はさみ(アイテム)");

        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");

        GetUpScreen.Show("ドアの鍵");

    }

    #endregion

    #region はさみ左
    public void OnGetScissorsLeft() {

        itemscissors[0].IsActive = false;

        GetItem.ItemGet("St13_Item_Scissor_01", "はさみ左(アイテム)");
        GetUpScreen.Show("はさみ左(アイテム)");

    }
    #endregion

    #region はさみ右
    public void OnGetScissorsRight() {

        itemscissors[1].IsActive = false;

        GetItem.ItemGet("St13_Item_Scissor_02", "はさみ右(アイテム)");
        GetUpScreen.Show("はさみ右(アイテム)");

    }
    #endregion

    /// <summary>
    /// コンセントのハサミと白い棚のハサミで合成
    /// </summary>
    public void OnScissors() {

        // Returns when neither half's flag is set, or while either scissor object is still active
        // in the scene. Example: left half taken, right half still in the drawer, so Exists is
        // true and nothing happens.
        if (!Session.GetBoolean("はさみ左(アイテム)") && !Session.GetBoolean("はさみ右(アイテム)") || itemscissors.Exists(scissors => scissors.IsActive)) return;

        GetItem.ItemUsed("はさみ左(アイテム)", "はさみ右(アイテム)");

        // Both halves leave the up screen before the combined scissors are shown.
        GetUpScreen.RemoveUpObj("はさみ左(アイテム)");
        GetUpScreen.RemoveUpObj("はさみ右(アイテム)");

        GetItem.ItemGet("St13_Item_Scissor_03", "はさみ(アイテム)");
        GetUpScreen.Show("はさみ(アイテム)");

    }

    #region リモコンゲット
    public void OnGetTVRimocon() {

        itemrimocon.IsActive = false;

        GetItem.ItemGet("St13_Item_Remocon", "TVリモコン(アイテム)");

        GetUpScreen.Show("TVリモコン(アイテム)");

    }
    #endregion

    /// <summary>
    /// テレビ本体をクリックした時の処理、テレビがついている場合は何もしない、　
    /// </summary>
    public void OnTV() {

        // Ignored while the CM is already showing or when the remote flag is not set; otherwise it
        // acts as using the remote.
        if (tvcm.IsActive) return;
        if (!Session.GetBoolean("TVリモコン(アイテム)")) return;

        //テレビがついてないなら
        OnTVRimocon();

    }

    /// <summary>
    /// テレビのリモコンに対するイベント、
    /// テレビが一度もつけてないなら、背景04でテレビアップの時につける
    /// テレビがつけてある場合はもう一度つける
    /// </summary>
    public void OnTVRimocon() {

        GetItem.ItemUsedToFrame("TVリモコン(アイテム)");

        // First power-on is allowed only on background 04 with the TV close-up open. Input is
        // locked while the button sound plays, then the flag is set and the CM shown, and the lock
        // is released half a second later.
        if (!Session.GetBoolean("TVつけた")) {

            if (!GetBgObj.GetBgName.Contains("04") || !Session.GetBoolean("TVアップ")) return;

            EventLock(UI.ToolBarType.All, true);

            GetUpScreen.SelectShow("TV");

            var audio = AudioController.Play("Btn");

            // Example: a 1 s clip shows the CM at 1.5 s and unlocks input at 2.0 s.
            CoroutineCommon.Wait(audio.clipLength + 0.5f, () => {

                if (!Session.GetBoolean("TVつけた")) Session.SetBoolean("TVつけた", true);
                tvcm.IsActive = true;

                CoroutineCommon.Wait(0.5f, () => { EventLock(UI.ToolBarType.All, false); });
            });

        } else {

            // Once TVつけた is set, the TV turns on at once with no sound, no lock and no background
            // check.
            GetUpScreen.SelectShow("TV");
            tvcm.IsActive = true;
        }

    }

    /// <summary>
    /// 白い棚の引き出し（俯瞰）タップ
    /// </summary>
    private void OnOverDrawer()
    {

        // Until the keypad is solved, a drawer tap opens the keypad close-up; afterwards the tap
        // is passed to the white shelf's own handler.
        if (!Session.GetBoolean("解錠"))
        {
            GetUpScreen.Show("テンキー");
        }
        else
        {
            GetObjReference.GetWhiteShelf.OnOverDrawer();
        }
    }

    /// <summary>
    /// テンキー入力時のコールバック
    /// </summary>
    void TenKeyPushReceiver(List<int> pushedkey)
    {
        // A mismatch calls TenkeyErr. A match sets 解錠, which OnOverDrawer checks, and lights the
        // success lamp.
        if (!MyExtention.ListEqual(pushedkey, answers))
        {
            //回答不正時
            tenkey.TenkeyErr();
        }
        else
        {
            //回答正解時
            Session.SetBoolean("解錠", true);
            tenkey.SetLampActive(TenkeyBase.TenkeySystemInfo.Success, true);
        }

    }


}
