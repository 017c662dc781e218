/*
 * Runs a stage whose escape is a five-entry keypad code, with 3D glasses that change the TV view.
 * Using the glasses hides the TV's "メガネ無し" object, and the close overrides turn it back on
 * whenever the "TV" close-up is closed, so the changed view lasts only while that close-up is
 * open. TenKeyPushReceiver sets "解錠" on a match, and EscapeDoorOpen refuses to leave until it is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using TenkeyBase;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStage19 : BaseGameManager
{
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    // ３Dメガネ
    private IObjEvent itemglasses;
    private IObjEvent roomtv;

    // -- テンキー --
    private BgObjEvent bgtenkey;
    private Tenkey2DtoToggle tenkey;
    private List<int> answers = new List<int>{ 1, 5, 0, 2, 4 };

    #region OverrideMethod

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // ３Dメガネ
        itemglasses = GetUpScreen.GetUpObjEvent("カウンターの椅子", "3Dメガネ");
        roomtv = GetUpScreen.GetUpObjEvent("TV", "メガネ無し");

        // テンキー
        bgtenkey = GetBgObj.GetBgObjEvent("01", "テンキー");
        tenkey = GetUpScreen.GetUpObjComponent<Tenkey2DtoToggle>("テンキー");
        tenkey.Init(TenKeyPushReceiver);
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        if (!Session.GetBoolean("解錠", false))
            return;

        // 脱出して終了
        base.EscapeDoorOpen();
    }

    protected override bool UpCloseEvent(string upobjtag)
    {
        // Restoring the TV before calling the base leaves the base result unchanged; both close
        // paths do this so either way of closing resets the view.
        if (upobjtag == "TV" && !upobjtag.Contains("アイテム"))
            roomtv.IsActive = true;
        return base.UpCloseEvent(upobjtag);
    }

    protected override void UpAllCloseEvent(string upobjtag)
    {
        if (upobjtag == "TV" && !upobjtag.Contains("アイテム"))
            roomtv.IsActive = true;
        base.UpAllCloseEvent(upobjtag);
    }

    #endregion

    public void OnGetDoorKey()
    {
        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    public void OnGet3DGlasses()
    {
        itemglasses.IsActive = false;

        GetItem.ItemGet("St19_Item_3dGlass", "3Dメガネ(アイテム)");
        GetUpScreen.Show("3Dメガネ(アイテム)", true);
    }

    public void OnSet3DGlasses()
    {
        // Needs the glasses in the session; nothing changes otherwise.
        if (!Session.GetBoolean("3Dメガネ(アイテム)")) return;
        roomtv.IsActive = false;

        GetItem.ItemUsedToFrame("3Dメガネ(アイテム)");
    }

    // -- テンキー --

    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    private void TenKeyPushReceiver(List<int> pushedkey)
    {
        // A mismatch gives error feedback and leaves "解錠" unset.
        if (!pushedkey.ListEqual(answers))
        {
            tenkey.TenkeyErr();
            return;
        }

        Session.SetBoolean("解錠", true);
        bgtenkey.IsColl = false;
        tenkey.SetLampActive(TenkeySystemInfo.Success, true);
    }
}
