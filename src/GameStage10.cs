/*
 * Drives this stage's puzzle chain through Session flags. The flashlight and stick are picked up
 * and toggled between two states. The block under the bed can be taken only when the stick is long
 * and the light is on, and the block's callback records whether its pushed sequence matches
 * answers. Putting that correct block into the keypad sets the unlock flag, which the door
 * override checks before the base class opens the exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EscapeSystem;
using TenkeyBase;


public class GameStage10:BaseGameManager
{
    //1での鍵
    List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    //懐中電灯
    List<IObjEvent> itemlights = new List<IObjEvent>();
    /// <summary>
    /// Index 0 is the OFF view and index 1 the ON view; OnLight keeps them opposite and OnGetBlock
    /// requires index 1.
    /// </summary>
    List<UpObjEvent> uplights = new List<UpObjEvent>();

    //スティック
    IObjEvent itemstick;
    /// <summary>
    /// Index 0 is the short stick view and index 1 the long one; OnStick keeps them opposite and
    /// OnGetBlock requires index 1.
    /// </summary>
    List<UpObjEvent> upsticks = new List<UpObjEvent>();

    //ブロック
    List<UpObjEvent> itemblocks = new List<UpObjEvent>();
    List<int> answers = new List<int>(){1,0,0,1,0,1,0,0 };
    St10_Block st10block;

    //テンキー
    Tenkey2DBase tenkey;
    /// <summary>
    /// Indices 0 and 1 are the background keypad without and with the block, 2 and 3 the close-up
    /// keypad without and with it; OnTenkey treats the last entry being active as the block already
    /// inserted.
    /// </summary>
    List<IObjEvent> tenkeys = new List<IObjEvent>();

    protected override IEnumerator IInit()
    {
        // Waits for the base initialisation to finish before looking up this stage's objects.
        yield return StartCoroutine(base.IInit());

        //===========================================
        //テンキー
        //===========================================
        tenkeys.Add(GetBgObj.GetBgObjEvent("01", "テンキー(ブロック無し)"));
        tenkeys.Add(GetBgObj.GetBgObjEvent("01", "テンキー(ブロック有り)"));
        tenkeys.Add(GetUpScreen.GetUpObjEvent("テンキー", "ブロック(無し)"));
        tenkeys.Add(GetUpScreen.GetUpObjEvent("テンキー", "ブロック(有り)"));
        itemlights.Add(GetBgObj.GetBgObjEvent("02", "懐中電灯"));
        itemlights.Add(GetUpScreen.GetUpObjEvent("ベッド", "懐中電灯"));
        uplights.Add(GetUpScreen.GetUpObjEvent("懐中電灯(アイテム)", "OFF"));
        uplights.Add(GetUpScreen.GetUpObjEvent("懐中電灯(アイテム)", "ON"));
        itemstick = GetUpScreen.GetUpObjEvent("TV", "スティック");
        upsticks.Add(GetUpScreen.GetUpObjEvent("スティック(アイテム)", "ショート"));
        upsticks.Add(GetUpScreen.GetUpObjEvent("スティック(アイテム)", "ロング"));
        itemblocks.Add(GetUpScreen.GetUpObjEvent("ベッドの下","ブロック(暗)"));
        itemblocks.Add(GetUpScreen.GetUpObjEvent("ベッドの下", "ブロック(明)"));

        st10block = GetUpScreen.GetUpObjComponent<St10_Block>("ブロック(アイテム)");
        st10block.Init(St10BlockReceiver);

        tenkey = GetUpScreen.GetUpObjComponent<Tenkey2D>("テンキー");
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());

    }

    //カギ入手時
    public void OnGetDoorKey()
    {
        updoorkeys.ForEach((updoorkey) =>
        {
            updoorkey.IsActive = false;
        });
        GetItem.ItemGet("St1_Item_Key","ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The exit opens only after OnTenkey has set the unlock flag, and the base call receives
        // true whatever isfirst was.
        if (!Session.GetBoolean("解錠", false))
            return;

        base.EscapeDoorOpen(true);
    }

    //懐中電灯ゲット
    public void OnGetLight()
    {
        itemlights.ForEach((itemlight) =>
        {
            itemlight.SetActive(false);
        });
        GetItem.ItemGet("St10_Item_Light_Off","懐中電灯(アイテム)");
        GetUpScreen.Show("懐中電灯(アイテム)", true);
    }

    //懐中電灯スイッチ
    public void OnLight()
    {
        // Flips OFF, sets ON to its opposite, and shows the bright block only while ON is active;
        // for example, if OFF was active it turns off, ON and the bright block turn on, and the
        // icon changes to the lit texture.
        uplights[0].IsActive = !uplights[0].IsActive;
        uplights[1].IsActive = !uplights[0].IsActive;
        itemblocks[0].IsActive = !uplights[1].IsActive;
        itemblocks[1].IsActive = uplights[1].IsActive;

        string id = !uplights[0].IsActive ? "St10_Item_Light_On" : "St10_Item_Light_Off";
        GetItem.ItemTexChange(id, "懐中電灯(アイテム)");
    }

    //スティックゲット
    public void OnGetStick()
    {
        itemstick.SetActive(false);
        GetItem.ItemGet("St10_Item_Stick_S", "スティック(アイテム)");
        GetUpScreen.Show("スティック(アイテム)", true);
    }

    //スティック切り替え
    public void OnStick()
    {
        AudioController.Play("Btn");
        // Same toggle as the light: short flips, long takes the opposite, and the icon follows
        // whichever is shown.
        upsticks[0].IsActive = !upsticks[0].IsActive;
        upsticks[1].IsActive = !upsticks[0].IsActive;

        string id = !upsticks[0].IsActive ? "St10_Item_Stick_L" : "St10_Item_Stick_S";
        GetItem.ItemTexChange(id, "スティック(アイテム)");
    }

    //ブロックゲット
    public void OnGetBlock()
    {
        //持っていない場合
        if (!Session.GetBoolean("スティック(アイテム)", false))
            return;

        //ロングになっていない場合
        if (!upsticks[1].IsActive)
            return;

        //LEDが点灯していない場合
        if (!uplights[1].IsActive)
            return;

        //アイテム使用
        GetItem.ItemUsed("懐中電灯(アイテム)", "スティック(アイテム)");

        // Reached only with the stick held, extended and the light on, after both tools have been
        // consumed together.
        Session.SetBoolean("ブロックゲット", true);

        itemblocks.ForEach((itemblock) =>
        {
            itemblock.SetActive(false);
        });

        //ブロックゲット
        GetItem.ItemGet("St10_Item_Block_Push","ブロック(アイテム)");
        GetUpScreen.Show("ブロック(アイテム)", true);
    }

    private void St10BlockReceiver(List<int> pushedKey)
    {
        // Overwritten on every input, so a later wrong sequence clears an earlier correct one.
        Session.SetBoolean("ブロック正解", MyExtention.ListEqual(pushedKey, answers));
    }

    /// <summary>
    /// The first tap opens the keypad close-up; once it is showing, a tap inserts the block only if
    /// it is not inserted yet, it is held and its sequence was correct.
    /// </summary>
    public void OnTenkey()
    {
        //テンキーがない場合
        if (!tenkey.gameObject.activeSelf)
            GetUpScreen.Show("テンキー");
        else
        {
            //ブロックが挿入済みの場合
            if (tenkeys[tenkeys.Count - 1].IsActive)
                return;

            //ブロックを入手できていない場合
            if (!Session.GetBoolean("ブロック(アイテム)", false))
                return;

            if (!Session.GetBoolean("ブロック正解", false))
                return;
            AudioController.Play("Btn");
            GetItem.ItemUsed("ブロック(アイテム)");
            tenkeys.ForEach((block) =>
            {
                // Keeps only the variants tagged 有り, switching both keypad views to their
                // with-block versions and making the last entry active so later taps return early.
                block.IsActive = block.SearchTag.Contains("有り");
            });
            Session.SetBoolean("解錠", true);
            tenkey.SetLampActive(TenkeySystemInfo.Success, true);
        }
    }
}
