/*
 * Drives stage 15's item chain on BaseGameManager. IInit collects background and up-screen objects
 * into lists whose index order the handlers depend on, and the public On* handlers, fired from
 * scene events, toggle those objects and session flags. Using the wrench grip opens the box, which
 * shows an open variant with or without the wrench top depending on the レンチ上部ゲット flag; taking the
 * grip back out closes the box again. Grip and top combine into a wrench. Using the wrench on the
 * traffic cone swaps the bolted cone for the unbolted one on both the close-up and background 03,
 * after which the door key can be taken and the door opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EscapeSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム15ステージ　
/// </summary>
public class GameStage15 : BaseGameManager {

    #region BindObject
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();               //脱出ドアの鍵俯瞰

    /// <summary>
    /// Order does not matter here: OnBox and OnGetWrench pick the open or closed box by whether
    /// SearchTag contains 開 or 閉.
    /// </summary>
    private List<IObjEvent> bgboxs = new List<IObjEvent>();                     //背景の箱

    private IObjEvent sofaboxclose;                                             //ソファの箱

    private IObjEvent sofaboxclose1;                                            //ソファの箱

    /// <summary>
    /// Open-box variants for the sofa and box close-ups. BoxContent shows only those whose tag
    /// contains the chosen レンチ上有り or レンチ上無し, and OnGetWrench hides them all.
    /// </summary>
    private List<IObjEvent> boxopens = new List<IObjEvent>();                   //上の箱の中身

    private List<IObjEvent> itemwrenchs = new List<IObjEvent>();                //アイテムのレンチ取手

    /// <summary>
    /// Index 0 is the 本体 view and index 1 the 上部 view; OnWrenchGrip keeps exactly one of them
    /// active.
    /// </summary>
    private List<IObjEvent> wrenchgrips = new List<IObjEvent>();                //レンチ取手矢印

    private List<IObjEvent> wrenchtops = new List<IObjEvent>();                 //レンチ上部矢印

    private IObjEvent upboxclose;                                               //箱開かず

    /// <summary>
    /// Indices 0–3 are the close-up cone states (bolt on, bolt off, key present, key gone), and 4–5
    /// are the background 03 cone with and without its bolt. UpShowEvent, OnGetDoorKey and the bolt
    /// handlers address them by these positions.
    /// </summary>
    private List<IObjEvent> corns = new List<IObjEvent>();                      //三角コーン

    #endregion

    protected override IEnumerator IInit() {

        yield return StartCoroutine(base.IInit());

        bgboxs.Add(GetBgObj.GetBgObjEvent("04", "箱(閉)"));
        bgboxs.Add(GetBgObj.GetBgObjEvent("04", "箱(開)"));

        sofaboxclose = GetUpScreen.GetUpObjEvent("ソファ","箱(閉)");
        sofaboxclose1 = GetUpScreen.GetUpObjEvent("ソファ", "箱(閉)1");

        boxopens.Add(GetUpScreen.GetUpObjEvent("ソファ", "箱開いた(レンチ上有り)"));
        boxopens.Add(GetUpScreen.GetUpObjEvent("ソファ", "箱開いた(レンチ上無し)"));
        boxopens.Add(GetUpScreen.GetUpObjEvent("箱", "レンチ上有り"));
        boxopens.Add(GetUpScreen.GetUpObjEvent("箱", "レンチ上無し"));
        boxopens.Add(GetUpScreen.GetUpObjEvent("ソファ", "箱開いた(レンチ上有り)1"));
        boxopens.Add(GetUpScreen.GetUpObjEvent("ソファ", "箱開いた(レンチ上無し)1"));

        itemwrenchs.Add(GetBgObj.GetBgObjEvent("04", "レンチ取手(アイテム)"));
        itemwrenchs.Add(GetUpScreen.GetUpObjEvent("カウンター", "レンチ取手(アイテム)"));
        itemwrenchs.Add(GetUpScreen.GetUpObjEvent("カウンターの棚", "レンチ取手(アイテム)"));

        wrenchgrips.Add(GetUpScreen.GetUpObjEvent("レンチ取手(アイテム)", "本体"));
        wrenchgrips.Add(GetUpScreen.GetUpObjEvent("レンチ取手(アイテム)", "上部"));

        wrenchtops.Add(GetUpScreen.GetUpObjEvent("レンチ上部(アイテム)", "本体"));
        wrenchtops.Add(GetUpScreen.GetUpObjEvent("レンチ上部(アイテム)", "下部"));

        upboxclose = GetUpScreen.GetUpObjEvent("箱", "閉じてる");

        corns.Add(GetUpScreen.GetUpObjEvent("三角コーン", "ボルト有り"));
        corns.Add(GetUpScreen.GetUpObjEvent("三角コーン", "ボルト無し"));
        corns.Add(GetUpScreen.GetUpObjEvent("三角コーン", "鍵有り"));
        corns.Add(GetUpScreen.GetUpObjEvent("三角コーン", "鍵無し"));

        corns.Add(GetBgObj.GetBgObjEvent("03", "三角コーン(ボルト有り)"));
        corns.Add(GetBgObj.GetBgObjEvent("03", "三角コーン(ボルト無し)"));

    }

    protected override IEnumerator IFadeEnd() {

        yield return StartCoroutine(base.IFadeEnd());

    }

    /// <summary>
    /// 戻るボタンがきた時
    /// </summary>
    /// <param name="isfirst"></param>
    protected override void EscapeDoorOpen(bool isfirst = true) {

        //ドアが開く前なら
        if (!Session.GetBoolean("ドアの鍵")) return;

        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");
        base.EscapeDoorOpen();

    }

    /// <summary>
    /// ボルト無し状態の三角コーンのタップを防ぐ
    /// </summary>
    /// <param name="upobjtag"></param>
    protected override void UpShowEvent(string upobjtag) {

        // When the cone close-up opens after the bolt is removed but before the key is taken
        // (corns[3] inactive), the unbolted cone becomes tappable and the key view is hidden, so
        // the key appears only through OnCornBoltOff.
        if (upobjtag == "三角コーン" && !corns[0].IsActive) 
            if(!corns[3].IsActive)
            {
                corns[1].IsColl = true;
                corns[2].IsActive = false;
            }

        base.UpShowEvent(upobjtag);

    }

    #region 鍵ゲット
    public void OnGetDoorKey() {

        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵");

        // Makes the key view non-tappable and shows the empty cone; with corns[3] active,
        // UpShowEvent no longer resets the cone.
        corns[2].IsColl = false;
        corns[3].IsActive = true;

    }
    #endregion

    /// <summary>
    /// レンチ取手の獲得
    /// </summary>
    public void OnGetWrenchGrip() {

        // Hides the grip everywhere it can appear: background 04, the counter and the counter
        // shelf.
        itemwrenchs.ForEach(itemwrench => { itemwrench.IsActive = false; });
        GetItem.ItemGet("St15_Item_Wrench_01", "レンチ取手(アイテム)");

        GetUpScreen.Show("レンチ取手(アイテム)");
    }

    /// <summary>
    /// アイテム内のレンチ取手をタップ
    /// </summary>
    public void OnWrenchGrip() {

        //レンチがあるなら
        if (Session.GetBoolean("レンチ上部(アイテム)")) {

            //アイテム消して、
            GetItem.ItemUsed("レンチ取手(アイテム)", "レンチ上部(アイテム)");
            // Same combination as in OnWrenchTop, so the wrench is made from whichever half is
            // tapped while the other is held.
            GetItem.ItemGet("St15_Item_Wrench_00", "レンチ(アイテム)");
            GetUpScreen.Show("レンチ(アイテム)");
            GetUpScreen.RemoveUpObj("レンチ取手(アイテム)");
            GetUpScreen.RemoveUpObj("レンチ上部(アイテム)");
           
        }
        else {
            //なければUIの矢印の変更
            wrenchgrips[0].IsActive = !wrenchgrips[0].IsActive;
            // Flips index 0 and sets index 1 to the opposite, so the two views swap on each tap.
            wrenchgrips[1].IsActive = !wrenchgrips[0].IsActive;

        }

    }

    /// <summary>
    /// ソファタップ時の処理
    /// </summary>
    public void OnTable() {

        GetUpScreen.Show("箱");

    }

    /// <summary>
    /// 箱タップ時の処理、レンチ取手がない場合は何もしない
    /// </summary>
    public void OnBox() {

        // Requires the grip, which is used up to open the box; the closed-box close-up stops being
        // tappable while the box is open.
        if (!Session.GetBoolean("レンチ取手(アイテム)")) return;

        AudioController.Play("Btn");
        upboxclose.IsColl = false;

        GetItem.ItemUsed("レンチ取手(アイテム)");

        //宝箱開いた時の処理
        BoxContent();

        sofaboxclose.IsActive = false;
        sofaboxclose1.IsActive = false;

        // Background 04 then shows only the box object whose tag contains 開.
        bgboxs.ForEach(bgbox => { bgbox.IsActive = bgbox.SearchTag.Contains("開"); });

    }

    /// <summary>
    /// 開いた箱の中のレンチ取手獲得
    /// </summary>
    public void OnGetWrench() {

        // Taking the grip out closes the box: all open variants are hidden, the closed box becomes
        // tappable again, and background 04 returns to the closed object. Reopening it later goes
        // through OnBox and BoxContent again.
        GetItem.ItemGet("St15_Item_Wrench_01", "レンチ取手(アイテム)");

        GetUpScreen.Show("レンチ取手(アイテム)");

        //箱を閉じる処理
        boxopens.ForEach(boxopen => { boxopen.IsActive = false; });

        upboxclose.IsColl = true;

        sofaboxclose.IsActive = true;
        sofaboxclose1.IsActive = true;

        bgboxs.ForEach(bgbox => { bgbox.IsActive = bgbox.SearchTag.Contains("閉"); });

    }

    /// <summary>
    /// 開いた箱の中にあるレンチ上部
    /// </summary>
    public void OnGetWrenchTop() {

        // Set before BoxContent so the open box is redrawn without the wrench top.
        Session.SetBoolean("レンチ上部ゲット", true);

        GetItem.ItemGet("St15_Item_Wrench2_01", "レンチ上部(アイテム)");
        GetUpScreen.Show("レンチ上部(アイテム)");

        BoxContent();

    }

    /// <summary>
    /// アイテム内のレンチ上部がタップ、
    /// レンチ取手があるときレンチを作りそうでない場合は回転させる
    /// </summary>
    public void OnWrenchTop() {

        //レンチ取手があるなら
        if (Session.GetBoolean("レンチ取手(アイテム)")) {

            //アイテム消して、
            GetItem.ItemUsed("レンチ取手(アイテム)", "レンチ上部(アイテム)");
            GetItem.ItemGet("St15_Item_Wrench_00", "レンチ(アイテム)");
            GetUpScreen.Show("レンチ(アイテム)");
            GetUpScreen.RemoveUpObj("レンチ取手(アイテム)");
            GetUpScreen.RemoveUpObj("レンチ上部(アイテム)");

        }
        else {
            //なければUIの矢印の変更
            wrenchtops[0].IsActive = !wrenchtops[0].IsActive;
            wrenchtops[1].IsActive = !wrenchtops[0].IsActive;

        }

    }

    /// <summary>
    /// 箱Objを開いた時の処理
    /// </summary>
    private void BoxContent() {

        // Example: before the top is taken the tag is レンチ上有り, so the variants with the top are
        // shown; after OnGetWrenchTop it is レンチ上無し.
        string searchtag = !Session.GetBoolean("レンチ上部ゲット") ? "レンチ上有り" : "レンチ上無し";

        boxopens.ForEach(boxopen => { boxopen.IsActive = boxopen.SearchTag.Contains(searchtag); });

    }

    /// <summary>
    /// 三角コーンのUPObjを管理する
    /// </summary>
    public void OnCorn() {

        GetUpScreen.Show("三角コーン");

    }

    /// <summary>
    /// レンチを選択してからタップされるイベントボルト
    /// </summary>
    public void OnCornBoltOn() {

        //レンチを選択してないなら処理しない、
        if (!Session.GetBoolean("レンチ(アイテム)")) return;
       
        // Input is locked for the sound plus 0.5 s; e.g. a 0.8 s clip unlocks input and applies
        // the change after 1.3 s.
        var audio = AudioController.Play("Tenkey_Btn");

        EventLock(UI.ToolBarType.All, true);

        CoroutineCommon.Wait(audio.clipLength + 0.5f, () => {

            EventLock(UI.ToolBarType.All, false);
            GetItem.ItemUsed("レンチ(アイテム)");

            // Swaps the bolted cone for the unbolted one on the close-up (0 to 1) and on
            // background 03 (4 to 5).
            corns[0].IsActive = false;
            corns[1].IsActive = true;

            corns[4].IsActive = false;
            corns[5].IsActive = true;

        });

    }

    public void OnCornBoltOff() {

        // Each tap flips whether the unbolted cone can be tapped, and it always shows the key
        // view; OnGetDoorKey later makes that view non-tappable.
        corns[1].IsColl = !corns[1].IsColl;
        

        corns[2].IsActive = true;

    }

}
