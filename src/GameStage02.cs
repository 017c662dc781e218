/*
 * Second stage. It collects background and close-up events by tag and switches their active states
 * as a knob item is taken and fitted and the door key is found. GetKnob hides the knob in the
 * background and in its close-up, then adds the item and shows it. SetKnob requires the knob's
 * Session flag, swaps the shelf objects and sets issetknob; OnOverDrawer uses that flag once to
 * reshow the shelf close-up. OnItemKnobFront and OnItemKnobBack flip the item between two faces
 * and textures. The door check matches stage 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using EscapeSystem;
using UI;

/// <summary>
/// ゲーム02
/// </summary>
public class GameStage02 : BaseGameManager
{
    //ドアの鍵
    List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    //ノブ背景のオブジェ配列
    List<BgObjEvent> bgknobs = new List<BgObjEvent>();

    //ノブアップのオブジェ配列
    List<UpObjEvent> upknobs = new List<UpObjEvent>();

    //アイテムノブアップのオブジェ配列
    List<UpObjEvent> upitemknobs = new List<UpObjEvent>();

    //ノブをセットしたかどうか
    bool issetknob;

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        //背景のノブのオブジェを取得
        bgknobs.Add(GetBgObj.GetBgObjEvent("03", "ノブ"));
        // The positions are fixed: GetKnob hides bgknobs[0] and SetKnob hides bgknobs[1].
        bgknobs.Add(GetBgObj.GetBgObjEvent("02", "白い棚(取っ手無し)"));

        //1
        upknobs.Add(GetUpScreen.GetUpObjEvent("白い棚", "白い棚の上引き出し(開ける)"));

        //2
        upknobs.Add(GetUpScreen.GetUpObjEvent("白い棚", "白い棚(取っ手無し)"));

        //3
        upknobs.Add(GetUpScreen.GetUpObjEvent("白い棚(ノブのアップ)", "白い棚(取っ手有り)"));

        //4
        upknobs.Add(GetUpScreen.GetUpObjEvent("中央の絵画の裏", "ノブ"));

        //メソッド
        GetCommonMethod.SetEvent("白い棚の引き出し(俯瞰)", OnOverDrawer);

        //ドアの鍵のオブジェを取得
        updoorkeys.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "ドアの鍵"));

        //取得したノブを見るオブジェ配列
        upitemknobs.Add(GetUpScreen.GetUpObjEvent("ノブ(アイテム)", "ノブ表"));
        // The two entries are opposite faces. GetKnob and both flip methods leave exactly one of
        // them active.
        upitemknobs.Add(GetUpScreen.GetUpObjEvent("ノブ(アイテム)", "ノブ裏"));

    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    /// <summary>
    /// ドアの鍵を手に入れる
    /// </summary>
    public void OnGetDoorKey()
    {
        // Hides every door-key event, unlike stage 1, which leaves its keyless variants active.
        updoorkeys.ForEach(updoorkey => updoorkey.IsActive = false);

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵", true);
        GetUpScreen.Show("ドアの鍵", true);
    }

    /// <summary>
    /// 脱出ドア
    /// </summary>
    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        if (!Session.GetBoolean("ドアの鍵", false))
        {
            return;
        }

        AudioController.Play("Key_Use");

        GetItem.ItemUsed("ドアの鍵");

        base.EscapeDoorOpen();
    }

    /// <summary>
    /// ノブを手に入れる
    /// </summary>
    public void GetKnob()
    {
        bgknobs[0].IsActive = false;
        upknobs[3].IsActive = false;
        upitemknobs[0].IsActive = true;
        upitemknobs[1].IsActive = false;

        GetItem.ItemGet("St2_Item_Knob_02", "ノブ(アイテム)", true);
        GetUpScreen.Show("ノブ(アイテム)", true);
    }

    /// <summary>
    /// ノブをセット
    /// </summary>
    public void SetKnob()
    {
        // Without the knob's Session flag, nothing changes.
        if (!Session.GetBoolean("ノブ(アイテム)", false))
        {
            return;
        }

        AudioController.Play("Btn");

        //ノブをセットしたことをセットする
        issetknob = true;
        // The upknobs positions follow the numbered comments in IInit, counted from 1: the first
        // and third become active and the second is hidden.
        bgknobs[1].IsActive = false;
        upknobs[0].IsActive = true;
        upknobs[1].IsActive = false;
        upknobs[2].IsActive = true;

        GetItem.ItemUsed("ノブ(アイテム)");
    }

    /// <summary>
    /// アップ白い棚のノブ
    /// </summary>
    public void UpWhiteShelfKnob()
    {
        GetUpScreen.Show("白い棚(ノブのアップ)");
    }

    /// <summary>
    /// 白い棚をオーバーに引き出す
    /// </summary>
    public void OnOverDrawer()
    {
        // Only the first drawer pull after the knob is fitted reshows the shelf close-up through
        // SelectShow, which also trims hidden entries from the stack. Later pulls skip this step.
        if (issetknob)
        {
            issetknob = false;

            //白い棚のアップを表示
            GetUpScreen.SelectShow("白い棚");
        }
        // The drawer action runs whether or not the close-up was reshown.
        GetObjReference.GetWhiteShelf.OnOverDrawer();
    }

    /// <summary>
    /// 表から見たノブ
    /// </summary>
    public void OnItemKnobFront()
    {
        // Each flip changes both the close-up face and the item texture, so the two stay in step.
        upitemknobs[0].IsActive = false;
        upitemknobs[1].IsActive = true;
        GetItem.ItemTexChange("St2_Item_Knob_01", "ノブ(アイテム)");
    }

    /// <summary>
    /// 裏から見たノブ
    /// </summary>
    public void OnItemKnobBack()
    {
        upitemknobs[0].IsActive = true;
        upitemknobs[1].IsActive = false;
        GetItem.ItemTexChange("St2_Item_Knob_02", "ノブ(アイテム)");
    }
}
