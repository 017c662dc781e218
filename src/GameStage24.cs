/*
 * Runs a light-and-keypad stage. The player switches off the hallway light and takes its bulb,
 * then fits the bulb in a lamp, which reveals numbers that are entered as a code. IInit caches
 * scene objects and registers TenKeyPushReceiver with the keypad. A correct code sets the Session
 * flag that EscapeDoorOpen requires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using UI;
using EscapeSystem;
using TenkeyBase;

public class GameStage24 : BaseGameManager
{
    private IObjEvent itemlightbuld;
    private IObjEvent item_nonlightbuld;
    private IObjEvent switchon;
    private List<IObjEvent> roukalights = new List<IObjEvent>();
    private List<IObjEvent> lightstands = new List<IObjEvent>();
    private List<IObjEvent> numbers = new List<IObjEvent>();
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();
    private BgObjEvent bgtenkey;
    private Tenkey2D tenkey;
    /// <summary>
    /// The four-key sequence the keypad input must match, compared with ListEqual.
    /// </summary>
    private List<int> answers = new List<int> {0, 1, 7, 9};

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());
        itemlightbuld = GetUpScreen.GetUpObjEvent("廊下のライト", "電球(アイテム)");
        item_nonlightbuld = GetUpScreen.GetUpObjEvent("廊下のライト", "電球無し");
        switchon = GetUpScreen.GetUpObjEvent("スイッチ", "ON");
        roukalights.Add(GetBgObj.GetBgObjEvent("03", "電気OFF"));
        roukalights.Add(GetUpScreen.GetUpObjEvent("廊下のライト", "電気OFF"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("ライト中身", "電球OFF"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("ライト中身", "電球ON"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気OFF"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気ON"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気OFF1"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気ON1"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気OFF2"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気ON2"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気OFF3"));
        lightstands.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "電気ON3"));
        numbers.Add(GetBgObj.GetBgObjEvent("04", "数字(ライト無し)"));
        numbers.Add(GetBgObj.GetBgObjEvent("04", "数字(ライト有り)"));
        numbers.Add(GetUpScreen.GetUpObjEvent("カウンター", "数字(ライト無し)"));
        numbers.Add(GetUpScreen.GetUpObjEvent("カウンター", "数字(ライト有り)"));
        numbers.Add(GetUpScreen.GetUpObjEvent("カウンターの棚", "数字(ライト無し)"));
        numbers.Add(GetUpScreen.GetUpObjEvent("カウンターの棚", "数字(ライト有り)"));
        bgtenkey = GetBgObj.GetBgObjEvent("01", "テンキー");
        tenkey = GetUpScreen.GetUpObjComponent<Tenkey2D>("テンキー", string.Empty);
        // Registers the callback that receives each submitted key sequence; tenkey must be found
        // before this.
        tenkey.Init(TenKeyPushReceiver);

    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The door opens only after TenKeyPushReceiver has stored the unlock flag.
        if (!Session.GetBoolean("解錠", false))
            return;
        base.EscapeDoorOpen();
    }

    public void OnGetDoorKey()
    {
        updoorkeys.ForEach(updoorkey => updoorkey.IsActive = false);
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵");
    }

    public void OnUpSwitch()
    {
        GetUpScreen.Show("スイッチ");
    }

    public void OnSwitch()
    {
        AudioController.Play("Switch");
        // Flips the switch, then sets the hallway OFF overlays to the opposite state. Example:
        // switch inactive to active hides both OFF overlays.
        switchon.IsActive = !switchon.IsActive;
        roukalights.ForEach(roukalight => roukalight.IsActive = !switchon.IsActive);
    }

    public void OnUpRoukaLight()
    {
        GetUpScreen.Show("廊下のライト");
    }

    public void OnGetLightBuld()
    {
        // The bulb can be taken only while at least one OFF overlay is active, that is, with the
        // switch off.
        if (roukalights.Count(roukalight => roukalight.IsActive) == 0)
            return;
        itemlightbuld.IsActive = false;
        item_nonlightbuld.IsActive = true;
        GetItem.ItemGet("St24_Item_LightBulb", "電球(アイテム)");
        GetUpScreen.Show("電球(アイテム)");
    }

    public void OnUpLightStand()
    {
        GetUpScreen.Show("ライト");
    }

    public void OnLightStand()
    {
        GetUpScreen.Show("ライト中身");
    }

    public void OnSetLightBuld()
    {
        if (!Session.GetBoolean("電球(アイテム)", false))
            return;
        AudioController.Play("Grate");
        GetItem.ItemUsed("電球(アイテム)");
        // Shows every lamp and fridge variant whose tag contains "ON" and hides the rest, then
        // does the same for number variants tagged "有り".
        lightstands.ForEach(lightstand => lightstand.IsActive = lightstand.SearchTag.Contains("ON"));
        numbers.ForEach(number => number.IsActive = number.SearchTag.Contains("有り"));
    }

    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    private void TenKeyPushReceiver(List<int> pushedkey)
    {
        // A wrong sequence triggers the keypad error. A correct one stores the unlock flag, turns
        // off the background keypad's collision and lights the success lamp.
        if (!pushedkey.ListEqual(answers)) {
            tenkey.TenkeyErr();
        }
        else {
            Session.SetBoolean("解錠", true);
            bgtenkey.IsColl = false;
            tenkey.SetLampActive(TenkeySystemInfo.Success, true);
        }
    }
}
