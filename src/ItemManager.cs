/*
 * Keeps the held items in order and shows them in the slots from left to right. Selection is a
 * Session boolean under each item's close-up tag, and Select leaves at most one held item true.
 * ItemGet adds an item once per tag and updates its picture. A first tap on a slot selects it;
 * tapping the selected slot again opens its close-up through the manager and calls itemupevent.
 * ItemUsed removes items and clears their flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム欄。選択中のアイテムはアップタグの Session フラグが true
/// </summary>
public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// 枠 (左から順にアイテムを並べる)。タップで OnItem(枠) を呼ぶ
    /// </summary>
    [SerializeField] List<UI2DSprite> slots = new List<UI2DSprite>();

    List<ItemInfo> items = new List<ItemInfo>();

    BaseGameManager manager;

    Action<string> itemupevent;

    bool iscoll = true;

    /// <summary>
    /// 持っているアイテム (並び順)
    /// </summary>
    public List<ItemInfo> Items
    {
        get { return items; }
    }

    public void Init(BaseGameManager _manager, Action<string> _itemupevent)
    {
        manager = _manager;
        itemupevent = _itemupevent;
        SlotUpdate();
    }

    /// <summary>
    /// アイテム取得 (持っていれば絵だけ変える)。isselect なら取ったアイテムを選択する
    /// </summary>
    public void ItemGet(string texname, string upobjtag, bool isselect = false)
    {
        AudioController.Play("Item_Get");

        // An item already held under this tag is not added again. Its name is replaced on the next
        // line.
        if (!items.Exists(item => item.UpObjTag == upobjtag)) items.Add(new ItemInfo(texname, upobjtag));
        ItemTexChange(texname, upobjtag);

        // Select clears every other held item's flag.
        if (isselect) Select(upobjtag);
    }

    public void ItemGet(ItemInfo info)
    {
        ItemGet(info.ItemName, info.UpObjTag);
    }

    /// <summary>
    /// アイテムを使って無くす
    /// </summary>
    public void ItemUsed(params string[] upobjtags)
    {
        foreach (var upobjtag in upobjtags)
        {
            // Every entry with the tag is removed and its flag cleared. SlotUpdate then shifts the
            // remaining items left.
            items.RemoveAll(item => item.UpObjTag == upobjtag);
            Session.SetBoolean(upobjtag, false);
        }
        SlotUpdate();
    }

    /// <summary>
    /// 選択だけ外す (アイテムは残す)
    /// </summary>
    public void ItemUsedToFrame(params string[] upobjtags)
    {
        foreach (var upobjtag in upobjtags)
        {
            Session.SetBoolean(upobjtag, false);
        }
    }

    /// <summary>
    /// 持っているアイテムの絵を変える
    /// </summary>
    public void ItemTexChange(string texname, string upobjtag)
    {
        int index = items.FindIndex(item => item.UpObjTag == upobjtag);
        // ItemInfo has private setters, so the entry is replaced by a new one. An unknown tag only
        // refreshes the slots.
        if (index >= 0) items[index] = new ItemInfo(texname, upobjtag);
        SlotUpdate();
    }

    /// <summary>
    /// 全部の選択を外す
    /// </summary>
    public void AllItemDisableFrame()
    {
        items.ForEach(item => Session.SetBoolean(item.UpObjTag, false));
    }

    /// <summary>
    /// false の間は枠のタップを受けない
    /// </summary>
    public void IsItemColl(bool iscoll)
    {
        this.iscoll = iscoll;
    }

    /// <summary>
    /// 枠のタップ: 1回目で選択、選択中をもう一度でアップ表示
    /// </summary>
    public void OnItem(UI2DSprite slot)
    {
        int index = slots.IndexOf(slot);
        // A slot not in the list, or past the last item, is ignored. For example, with 3 slots and
        // 2 items, tapping the third slot returns here.
        if (!iscoll || index < 0 || index >= items.Count) return;

        string upobjtag = items[index].UpObjTag;
        if (!Session.GetBoolean(upobjtag))
        {
            Select(upobjtag);
            return;
        }

        manager.GetUpScreen.Show(upobjtag);
        if (itemupevent != null) itemupevent(upobjtag);
    }

    void Select(string upobjtag)
    {
        // Only the given tag becomes true. Tags of items no longer held are not touched.
        items.ForEach(item => Session.SetBoolean(item.UpObjTag, item.UpObjTag == upobjtag));
    }

    /// <summary>
    /// 枠の表示 (アイテムの絵は無いので、テクスチャ名の空のスプライト)
    /// </summary>
    void SlotUpdate()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Slots at index Count or beyond are cleared to null.
            slots[i].sprite2D = i < items.Count ? new Sprite { name = items[i].ItemName } : null;
        }
    }
}

/// <summary>
/// アイテムの絵とアップタグ
/// </summary>
public class ItemInfo
{
    public string ItemName { get; private set; }

    public string UpObjTag { get; private set; }

    public ItemInfo(string itemname, string upobjtag)
    {
        ItemName = itemname;
        UpObjTag = upobjtag;
    }
}
