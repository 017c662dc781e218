/*
 * First stage. After the base setup it collects three close-up events for the door key and
 * switches them as the key is taken. The counter glass starts in its "グラス(鍵入り)" state.
 * OnGetDoorKey switches all three to their "鍵無し" variants, adds the key item and shows its
 * close-up with the previous one kept where Show allows. EscapeDoorOpen runs the base door
 * sequence only when Session reports the key flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameExtention;
using EscapeSystem;
using UI;

/// <summary>
/// ゲームマネージャー
/// </summary>
public class GameStage01 : BaseGameManager
{
    // ドアの鍵
    List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // The positions are fixed: index 0 and index 1 are the two counter-glass states set just
        // below.
        updoorkeys.Add(GetUpScreen.GetUpObjEvent("カウンター", "グラス(鍵入り)"));
        updoorkeys.Add(GetUpScreen.GetUpObjEvent("カウンター", "グラス(鍵無し)"));

        updoorkeys[0].IsActive = true;
        updoorkeys[1].IsActive = false;

        updoorkeys.Add(GetUpScreen.GetUpObjEvent("グラス", "鍵無し"));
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
        // An event is left active exactly when its tag contains "鍵無し".
        updoorkeys.ForEach(updoorkey => updoorkey.IsActive = updoorkey.eventtag.Contains("鍵無し"));

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵", true);
        GetUpScreen.Show("ドアの鍵", true);
    }

    /// <summary>
    /// 脱出ドア
    /// </summary>
    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // Without the Session flag, nothing happens at all: no sound, no item use and no locking.
        if (!Session.GetBoolean("ドアの鍵", false))
        {
            return;
        }

        AudioController.Play("Key_Use");

        GetItem.ItemUsed("ドアの鍵");

        base.EscapeDoorOpen();
    }

    public void OnGlass()
    {
        GetUpScreen.Show("グラス");
    }

}
