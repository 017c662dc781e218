/*
 * Runs a vacuum stage: the short vacuum draws the toolbox key from under the bed, that key opens a
 * box holding a nozzle, and nozzle plus short vacuum combine into a long vacuum that draws out the
 * door key. IInit fills the lists, and later handlers address entries by index, so the order of
 * the Add calls matters. The interior list daisonins is shared: drawing in a key moves it to a
 * filled entry, and taking that key resets it to entry 0. Session flags keyed by item names decide
 * what a click does.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStage17 : BaseGameManager
{
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    // -- 元アイテム掃除機 --
    private IObjEvent itemdaison;

    // -- アイテム掃除機 --
    private List<IObjEvent> daisonshorts = new List<IObjEvent>();
    private List<IObjEvent> nozzles = new List<IObjEvent>();
    private List<IObjEvent> daisonlids = new List<IObjEvent>();
    /// <summary>
    /// Index 0 is the empty interior, 1 holds the toolbox key and 2 the door key, in the order
    /// IInit adds them.
    /// </summary>
    private List<IObjEvent> daisonins = new List<IObjEvent>();

    // -- 鍵関連 --
    private List<IObjEvent> bgboxs = new List<IObjEvent>();
    /// <summary>
    /// Index 0 is the toolbox key and 1 the door key; each vacuum pull hides one of them.
    /// </summary>
    private List<IObjEvent> itemkeys = new List<IObjEvent>();

    #region OverrideMethod

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // 元アイテム掃除機
        itemdaison = GetBgObj.GetBgObjEvent("01", "掃除機短(アイテム)");

        // アイテム掃除機
        daisonshorts.Add(GetUpScreen.GetUpObjEvent("掃除機短(アイテム)", "本体1"));
        daisonshorts.Add(GetUpScreen.GetUpObjEvent("掃除機短(アイテム)", "本体2"));
        nozzles.Add(GetUpScreen.GetUpObjEvent("ノズル(アイテム)", "本体"));
        nozzles.Add(GetUpScreen.GetUpObjEvent("ノズル(アイテム)", "先端"));
        daisonlids.Add(GetUpScreen.GetUpObjEvent("掃除機の蓋(アイテム)", "閉"));
        daisonlids.Add(GetUpScreen.GetUpObjEvent("掃除機の蓋(アイテム)", "開"));
        daisonins.Add(GetUpScreen.GetUpObjEvent("掃除機の中(アイテム)", "空"));
        daisonins.Add(GetUpScreen.GetUpObjEvent("掃除機の中(アイテム)", "中1"));
        daisonins.Add(GetUpScreen.GetUpObjEvent("掃除機の中(アイテム)", "中2"));

        // 鍵関連
        bgboxs.Add(GetBgObj.GetBgObjEvent("02", "箱(閉)"));
        bgboxs.Add(GetBgObj.GetBgObjEvent("02", "箱(アイテム有り)"));
        bgboxs.Add(GetBgObj.GetBgObjEvent("02", "箱(アイテム無し)"));
        bgboxs.Add(GetUpScreen.GetUpObjEvent("箱", "閉まってる"));
        bgboxs.Add(GetUpScreen.GetUpObjEvent("箱", "アイテム有り"));
        bgboxs.Add(GetUpScreen.GetUpObjEvent("箱", "アイテム無し"));
        itemkeys.Add(GetUpScreen.GetUpObjEvent("ベッドの下", "工具箱の鍵(アイテム)"));
        itemkeys.Add(GetUpScreen.GetUpObjEvent("ベッドの下", "ドアの鍵"));
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // Leaving needs the door key in the session; when it is there, the key is used up before
        // the base exit runs.
        if (!Session.GetBoolean("ドアの鍵", false))
            return;

        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");

        // 脱出して終了
        base.EscapeDoorOpen();
    }

    #endregion

    // -- 自動呼出し --

    public void OnGetDoorKey()
    {
        // Returns the interior from the door-key state (2) to empty (0).
        daisonins[0].IsActive = true;
        daisonins[2].IsActive = false;

        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    // 掃除機取得
    public void OnGetDaison()
    {
        itemdaison.IsActive = false;

        GetItem.ItemGet("St17_Item_Daison1_01", "掃除機短(アイテム)");
        GetUpScreen.Show("掃除機短(アイテム)", true);
    }

    // -- 鍵関連 --

    public void OnUpBox()
    {
        GetUpScreen.Show("箱");
    }

    public void OnBoxKeyHole()
    {
        if (!Session.GetBoolean("工具箱の鍵(アイテム)"))
            return;

        // Entries 0–2 are background box states and 3–5 their close-up copies; unlocking moves
        // both views from closed to holding the item.
        bgboxs[0].IsActive = false;
        bgboxs[1].IsActive = true;

        bgboxs[3].IsActive = false;
        bgboxs[4].IsActive = true;

        GetItem.ItemUsed("工具箱の鍵(アイテム)");
    }

    public void OnGetNozzle()
    {
        bgboxs[1].IsActive = false;
        bgboxs[2].IsActive = true;

        // The close-up with-item entry stays active and only loses IsColl, while the empty entry 5
        // is switched on.
        bgboxs[4].IsColl = false;
        bgboxs[5].IsActive = true;

        GetItem.ItemGet("St17_Item_Daison2_01", "ノズル(アイテム)");
        GetUpScreen.Show("ノズル(アイテム)", true);
    }

    // -- アイテム掃除機 --

    // キャニスターをクリック
    public void OnNozzle()
    {
        // キャニスターが空っぽの時のみ
        if (!Session.GetBoolean("掃除機短(アイテム)"))
        {
            // 掃除機を合体しただけでは、ゲットフレームには出ない。
            // しかし、そこから直接キャニスターをクリックした場合出てしまうので、ゲットしていたら防ぐ。
            if (Session.GetBoolean("掃除機長ゲット")) return;
            // Reached only while the short vacuum isn't held and the long one hasn't been made;
            // holding the short vacuum combines instead.
            AudioController.Play("Btn");

            // Flips entry 0 and gives entry 1 the opposite, so exactly one is active; e.g. with 0
            // active, a click leaves 1 active and picks the _02 texture.
            nozzles[0].IsActive = !nozzles[0].IsActive;
            nozzles[1].IsActive = !nozzles[0].IsActive;
            var texturepath = !nozzles[1].IsActive ? "St17_Item_Daison2_01" : "St17_Item_Daison2_02";
            GetItem.ItemTexChange(texturepath, "ノズル(アイテム)");
        }
        else OnGetDaisonLong();
    }

    // 掃除機本体をクリック
    public void OnDaisonShort()
    {
        // ノズルが空っぽの時のみ
        if (!Session.GetBoolean("ノズル(アイテム)"))
        {
            // 掃除機を合体しただけでは、ゲットフレームには出ない。
            // しかし、そこから直接キャニスターをクリックした場合出てしまうので、ゲットしていたら防ぐ。
            if (Session.GetBoolean("掃除機長ゲット")) return;
            AudioController.Play("Btn");
            daisonshorts[0].IsActive = !daisonshorts[0].IsActive;
            daisonshorts[1].IsActive = !daisonshorts[0].IsActive;
            var texturepath = !daisonshorts[1].IsActive ? "St17_Item_Daison1_01" : "St17_Item_Daison1_02";
            GetItem.ItemTexChange(texturepath, "掃除機短(アイテム)");
        }
        else OnGetDaisonLong();
    }

    private void OnGetDaisonLong()
    {
        // Consumes both parts, grants the long vacuum and drops both close-ups; the flag makes
        // both toggle handlers return early afterwards.
        Session.SetBoolean("掃除機長ゲット", true);
        GetItem.ItemUsed("掃除機短(アイテム)", "ノズル(アイテム)");
        GetItem.ItemGet("St17_Item_Dison", "掃除機長(アイテム)");
        GetUpScreen.Show("掃除機長(アイテム)", true);
        GetUpScreen.RemoveUpObj("掃除機短(アイテム)");
        GetUpScreen.RemoveUpObj("ノズル(アイテム)");
    }

    public void OnDaisonLib()
    {
        AudioController.Play("Btn");
        // Same one-of-two toggle for the lid, with no session check.
        daisonlids[0].IsActive = !daisonlids[0].IsActive;
        daisonlids[1].IsActive = !daisonlids[0].IsActive;
        var texturepath = !daisonlids[1].IsActive ? "St17_Item_Daison_Open_01" : "St17_Item_Daison_Open_02";
        GetItem.ItemTexChange(texturepath, "掃除機の蓋(アイテム)");
    }

    public void OnUpDaisonLid()
    {
        GetUpScreen.Show("掃除機の蓋(アイテム)");
    }

    public void OnUpDaisonIn()
    {
        GetUpScreen.Show("掃除機の中(アイテム)");
    }

    // 鍵を取得
    public void OnGetToolBoxKey()
    {
        daisonins[0].IsActive = true;
        daisonins[1].IsActive = false;

        GetItem.ItemGet("St17_Item_Key", "工具箱の鍵(アイテム)");
        GetUpScreen.Show("工具箱の鍵(アイテム)", true);
    }

    // 掃除機の口に鍵アイテムを引き寄せる演出
    public void OnGetDaisonGetToolboxKey()
    {
        // 掃除機短所持
        if (!Session.GetBoolean("掃除機短(アイテム)")) return;
        AudioController.Play("Cleaner");
        GetItem.ItemUsedToFrame("掃除機短(アイテム)");

        // Needs the short vacuum; hides the toolbox key and fills the interior with entry 1.
        itemkeys[0].IsActive = false;
        itemkeys[1].IsActive = true;
        daisonins[0].IsActive = false;
        daisonins[1].IsActive = true;
    }

    // 掃除機の口にドアの鍵アイテムを引き寄せる演出
    public void OnGetDaisonGetDoorKey()
    {
        // 掃除機長所持
        if (!Session.GetBoolean("掃除機長(アイテム)")) return;
        AudioController.Play("Cleaner");
        GetItem.ItemUsedToFrame("掃除機長(アイテム)");

        // Needs the long vacuum; hides the door key and sets the interior to entry 2 for
        // OnGetDoorKey.
        itemkeys[1].IsActive = false;
        daisonins[0].IsActive = false;
        daisonins[2].IsActive = true;
    }
}
