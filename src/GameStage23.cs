/*
 * Runs a darts puzzle stage. Four suited darts are collected, then placed on or taken back from
 * eight board slots, and a set layout opens the board to show the door key. IInit waits for the
 * base setup, then caches scene objects into the fields. Each of the eight slot handlers passes a
 * fixed index to SetDarts, which reads Session's held-item flags to decide whether to place or
 * pick up. After every placement SetDarts checks the winning layout. BordOpen then disables the
 * slots and reveals the opened board during a brief toolbar lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UI;
using EscapeSystem;

public class GameStage23 : BaseGameManager
{
    /* ダーツ */
    private IObjEvent dartsbord_open;
    private IObjEvent bgdartsbord_open;
    private IObjEvent dartsbord_nonkey;
    private List<UpObjEvent> dartsbords = new List<UpObjEvent>();
    /// <summary>
    /// Per-suit dart visuals, one per slot. SetDarts indexes these lists with the same index as the
    /// slot order, so each suit group needs at least eight children, ordered like the slots.
    /// </summary>
    private List<GameObject> dartsharts = new List<GameObject>();
    private List<GameObject> dartsclovers = new List<GameObject>();
    private List<GameObject> dartsdaias = new List<GameObject>();
    private List<GameObject> dartsspades = new List<GameObject>();
    /// <summary>
    /// The order heart, clover, diamond, spade must match the itemindex values 0 to 3 used in
    /// SetDarts.
    /// </summary>
    private List<ItemInfo> dartsinfos = new List<ItemInfo>();
    private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();
    /// <summary>
    /// Glass objects in pairs, one variant with darts and one without, across the background and
    /// three close-up screens.
    /// </summary>
    private List<IObjEvent> itemdarts = new List<IObjEvent>();

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // Slot order is 1, 9, 7, 3, 5, 6, 8, 4, so list index i does not equal the slot's label;
        // OnDartsBord_6 passes 5, for example.
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "1"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "9"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "7"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "3"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "5"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "6"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "8"));
        dartsbords.Add(GetUpScreen.GetUpObjEvent("ダーツボード", "4"));

        dartsbord_open = GetUpScreen.GetUpObjEvent("ダーツボード", "鍵有り");
        bgdartsbord_open = GetBgObj.GetBgObjEvent("04", "ダーツボード(開)");
        dartsbord_nonkey = GetUpScreen.GetUpObjEvent("ダーツボード", "鍵無し");

        // The children of each suit group become that suit's per-slot visuals, in child order.
        List<Transform> temps = GetUpScreen.GetUpObjEvent("ダーツボード", "ハート").CacheTransform.GetAllChildren<Transform>(true);
        for (int i = 0; i < temps.Count; i++) {
            dartsharts.Add(temps[i].gameObject);
        }
        temps = GetUpScreen.GetUpObjEvent("ダーツボード", "クローバー").CacheTransform.GetAllChildren<Transform>(true);
        for (int i = 0; i < temps.Count; i++) {
            dartsclovers.Add(temps[i].gameObject);
        }
        temps = GetUpScreen.GetUpObjEvent("ダーツボード", "ダイア").CacheTransform.GetAllChildren<Transform>(true);
        for (int i = 0; i < temps.Count; i++) {
            dartsdaias.Add(temps[i].gameObject);
        }
        temps = GetUpScreen.GetUpObjEvent("ダーツボード", "スペード").CacheTransform.GetAllChildren<Transform>(true);
        for (int i = 0; i < temps.Count; i++) {
            dartsspades.Add(temps[i].gameObject);
        }

        dartsinfos.Add(new ItemInfo("St23_Item_Darts_Hart", "ハートのダーツ(アイテム)"));
        dartsinfos.Add(new ItemInfo("St23_Item_Darts_Clover", "クローバーのダーツ(アイテム)"));
        dartsinfos.Add(new ItemInfo("St23_Item_Darts_Daia", "ダイアのダーツ(アイテム)"));
        dartsinfos.Add(new ItemInfo("St23_Item_Darts_Spade", "スペードのダーツ(アイテム)"));

        itemdarts.Add(GetBgObj.GetBgObjEvent("04", "グラス(ダーツ有り)"));
        itemdarts.Add(GetBgObj.GetBgObjEvent("04", "グラス(ダーツ無し)"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("カウンター", "グラス(ダーツ有り)"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("カウンター", "グラス(ダーツ無し)"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "グラス(ダーツ有り)"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "グラス(ダーツ無し)"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("グラス", "ダーツ有り"));
        itemdarts.Add(GetUpScreen.GetUpObjEvent("グラス", "ダーツ無し"));
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // Does nothing unless Session reports the key item, so the door stays shut without it.
        if (!Session.GetBoolean("ドアの鍵", false))
            return;
        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");
        base.EscapeDoorOpen();
    }

    public void OnGetDoorKey()
    {
        // Replaces the opened board that holds the key with the keyless one, so the key can't be
        // taken twice.
        dartsbord_open.IsActive = false;
        dartsbord_nonkey.IsActive = true;
        updoorkeys.ForEach(updoorkey => updoorkey.IsActive = false);
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵");
    }

    public void OnUpTrump()
    {
        GetUpScreen.Show("トランプ");
    }

    public void OnUpGlass()
    {
        GetUpScreen.Show("グラス");
    }

    public void OnGetDarts()
    {
        // Keeps active only the glass variants whose tag contains "無し" and hides the rest, then
        // gives all four darts at once.
        itemdarts.ForEach(itemdart => itemdart.IsActive = itemdart.SearchTag.Contains("無し"));
        for (int i = 0; i < dartsinfos.Count; i++) {
            GetItem.ItemGet(dartsinfos[i]);
        }
        GetUpScreen.Show("ダーツ4本");
    }

    public void OnUpDartsBord()
    {
        GetUpScreen.Show("ダーツボード");
    }

    public void OnDartsBord_1()
    {
        SetDarts(0);
    }

    public void OnDartsBord_9()
    {
        SetDarts(1);
    }

    public void OnDartsBord_7()
    {
        SetDarts(2);
    }

    public void OnDartsBord_3()
    {
        SetDarts(3);
    }

    public void OnDartsBord_5()
    {
        SetDarts(4);
    }

    public void OnDartsBord_6()
    {
        SetDarts(5);
    }

    public void OnDartsBord_8()
    {
        SetDarts(6);
    }

    public void OnDartsBord_4()
    {
        SetDarts(7);
    }

    /// <summary>
    /// Placing takes priority: if any dart is held, the first one held in the order heart, clover,
    /// diamond, spade is used at this slot. Otherwise the first suit visible at the slot is removed
    /// and returned to the inventory. With nothing held and the slot empty, nothing happens.
    /// </summary>
    private void SetDarts(int index)
    {
        int itemindex = -1;
        if (Session.GetBoolean("ハートのダーツ(アイテム)", false)) {
            itemindex = 0;
        }
        else if (Session.GetBoolean("クローバーのダーツ(アイテム)", false)) {
            itemindex = 1;
        }
        else if (Session.GetBoolean("ダイアのダーツ(アイテム)", false)) {
            itemindex = 2;
        }
        else if (Session.GetBoolean("スペードのダーツ(アイテム)", false)) {
            itemindex = 3;
        }

        if (itemindex != -1) {
            AudioController.Play("Btn");
            ItemInfo info = dartsinfos[itemindex];
            GetItem.ItemUsed(info.UpObjTag);
            // The suit is picked by a substring of the item's tag, not by itemindex. Example:
            // heart held and OnDartsBord_6 pressed gives index 5, so dartsharts[5] is shown.
            if (info.UpObjTag.Contains("ハート")) {
                dartsharts[index].SetActive(true);
            }
            else if (info.UpObjTag.Contains("クローバー")) {
                dartsclovers[index].SetActive(true);
            }
            else if (info.UpObjTag.Contains("ダイア")) {
                dartsdaias[index].SetActive(true);
            }
            else if (info.UpObjTag.Contains("スペード")) {
                dartsspades[index].SetActive(true);
            }
            // The winning layout is heart on slot 6 (index 5), clover on 4 (index 7), diamond on 1
            // (index 0) and spade on 7 (index 2). Only these four are checked, and it runs only
            // after a placement.
            if (dartsharts[5].activeSelf && dartsclovers[7].activeSelf
                && dartsdaias[0].activeSelf && dartsspades[2].activeSelf
            ) {
                BordOpen();
            }
        }
        else {
            if (dartsharts[index].activeSelf) {
                itemindex = 0;
                dartsharts[index].SetActive(false);
            }
            else if (dartsclovers[index].activeSelf) {
                itemindex =  1;
                dartsclovers[index].SetActive(false);
            }
            else if (dartsdaias[index].activeSelf) {
                itemindex =  2;
                dartsdaias[index].SetActive(false);
            }
            else if (dartsspades[index].activeSelf) {
                itemindex =  3;
                dartsspades[index].SetActive(false);
            }

            if (itemindex != -1) {
                ItemInfo info = dartsinfos[itemindex];
                // Returns the dart to the inventory and shows its close-up.
                GetItem.ItemGet(info.ItemName, info.UpObjTag);
                GetUpScreen.Show(info.UpObjTag);
            }
        }
    }

    private void BordOpen()
    {
        // Turns off every slot hotspot so no dart can be placed or removed after the board opens.
        dartsbords.ForEach(dartsbord => dartsbord.IsActive = false);
        StartCoroutine(IBordOpen());
    }

    private IEnumerator IBordOpen()
    {
        // Locks all toolbar input for about one second, and the opened board appears halfway
        // through.
        EventLock(ToolBarType.All);
        yield return new WaitForSeconds(0.5f);
        bgdartsbord_open.IsActive = true;
        dartsbord_open.IsActive = true;
        yield return new WaitForSeconds(0.5f);
        EventLock(ToolBarType.All, false);
    }
}
