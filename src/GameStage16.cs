/*
 * Runs one escape stage: IInit fetches the plate, code-panel and keypad objects into fields, and
 * the public On* handlers change them as the player clicks. Picking up the plate hides its scene
 * copies and adds the item, and setting it swaps the code panel to its plated variant. The keypad
 * reports each entered sequence to TenKeyPushReceiver, which sets the session flag "解錠" on a
 * match. EscapeDoorOpen refuses to leave until that flag is set, and every handler relies on IInit
 * having assigned the fields first.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using TenkeyBase;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStage16 : BaseGameManager
{
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();
    private List<IObjEvent> plates = new List<IObjEvent>();

    // -- 暗号関連 --
    private IObjEvent wallplate;
    private List<IObjEvent> bgangous = new List<IObjEvent>();

    private BgObjEvent bgtenkey;
    private Tenkey2D tenkey;
    /// <summary>
    /// Expected keypad entry, compared against each sequence the keypad reports; changing it
    /// changes the code the player must enter.
    /// </summary>
    private List<int> answers = new List<int>{ 1, 2, 1, 0 };

    #region OverrideMethod

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // プレート
        plates.Add(GetBgObj.GetBgObjEvent("04", "プレート(アイテム)"));
        plates.Add(GetUpScreen.GetUpObjEvent("ソファ", "プレート(アイテム)"));

        // 暗号
        wallplate = GetUpScreen.GetUpObjEvent("暗号", "プレート(アイテム)");
        bgangous.Add(GetBgObj.GetBgObjEvent("02", "暗号(プレート無し)"));
        bgangous.Add(GetBgObj.GetBgObjEvent("02", "暗号(プレート有り)"));

        // テンキー
        bgtenkey = GetBgObj.GetBgObjEvent("01", "テンキー");
        tenkey = GetUpScreen.GetUpObjComponent<Tenkey2D>("テンキー");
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

    #endregion

    // -- 自動呼出し --

    public void OnGetDoorKey()
    {
        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    // 暗号をクリック
    public void OnWallCode()
    {
        GetUpScreen.Show("暗号");
    }

    // -- プレート --

    public void OnGetPlate()
    {
        plates.ForEach(plate => { plate.IsActive = false; });
        GetItem.ItemGet("St16_Item_Plate", "プレート(アイテム)");
        GetUpScreen.Show("プレート(アイテム)", true);
    }

    // -- 暗号関連 --

    public void OnSetPlate()
    {
        if (!Session.GetBoolean("プレート(アイテム)"))
            return;
        // Activates each entry whose SearchTag contains "有り" and deactivates every other one, so
        // the swap to the plated panel works whatever the list order.
        bgangous.ForEach(bgangou => { bgangou.IsActive = bgangou.SearchTag.Contains("有り"); });
        wallplate.IsActive = true;
        GetItem.ItemUsed("プレート(アイテム)");
    }

    // -- テンキー --

    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    private void TenKeyPushReceiver(List<int> pushedkey)
    {
        // A mismatch gives error feedback and returns before "解錠" is set, so the door stays locked
        // and the player can try again.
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
