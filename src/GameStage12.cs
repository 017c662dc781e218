/*
 * Manages a stage where the wine and glass are collected from the fridge view and the wine fills
 * every table glass. A glass placed in the dial lights its face, and a correct dial code sets the
 * unlock flag so the overhead drawer hands off to the white shelf. A grip taken from that drawer
 * is attached, after which the wall drawer toggles between views and gives up the door key. The
 * door override requires that key. Drawer views live in shelfgrips at fixed indices, and Session
 * flags carry progress between handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EscapeSystem;

public class GameStage12 : BaseGameManager
{

    //1での鍵
    List<IObjEvent> updoorkeys = new List<IObjEvent>();

    //　グラスにワイン
    List<IObjEvent> tableglasss = new List<IObjEvent>();

    //　ワイン
    List<IObjEvent> itembottles = new List<IObjEvent>();

    //　グラス
    List<IObjEvent> itemglasss = new List<IObjEvent>();

    //　引き出しに有るグラス
    List<IObjEvent> whiteshelfs = new List<IObjEvent>();

    //　ダイヤルセット
    GlassDial dial;
    IObjEvent dialset;
    /// <summary>
    /// Code compared in EventSend; a matching dial setting unlocks the overhead drawer.
    /// </summary>
    List<int> answers = new List<int> { 5, 9, 3, 0 };

    //引き出し
    List<IObjEvent> shelfgrips = new List<IObjEvent>();

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        //「白い棚の引き出し」を開く
        GetCommonMethod.SetEvent("白い棚の引き出し(俯瞰)", OnOverDrawer);

        //テーブルグラス
        tableglasss.Add(GetBgObj.GetBgObjEvent("04","グラス(ワイン無し)"));
        tableglasss.Add(GetBgObj.GetBgObjEvent("04","グラス(ワイン有り)"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("ソファ","グラス(ワイン無し)"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("ソファ","グラス(ワイン有り)"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("ソファ", "グラス(ワイン無し)1"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("ソファ", "グラス(ワイン有り)1"));

        // The close-up wine views join the same list, so OnSetBottle fills every table glass view
        // in one pass.
        tableglasss.Add(GetUpScreen.GetUpObjEvent("テーブルグラス","ワイン有り"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("テーブルグラスアップ1", "ワイン有り"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("テーブルグラスアップ2", "ワイン有り"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("テーブルグラスアップ3", "ワイン有り"));
        tableglasss.Add(GetUpScreen.GetUpObjEvent("テーブルグラスアップ4", "ワイン有り"));

        //ワイン
        itembottles.Add(GetUpScreen.GetUpObjEvent("冷蔵庫","ワイン"));
        itembottles.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "ワイン1"));

        //グラス
        itemglasss.Add(GetUpScreen.GetUpObjEvent("冷蔵庫","グラス(アイテム)"));
        itemglasss.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "グラス(アイテム)1"));

        //ダイヤル
        dialset = GetUpScreen.GetUpObjEvent("引き出し(ダイヤル)", "ダイヤルセット");
        dial = GetUpScreen.GetUpObjComponent<GlassDial>("引き出し(ダイヤル)");
        // EventSend receives each dial setting.
        dial.Init(EventSend);

        // Fixed indices: 0 grip item in the overhead drawer, 1 drawer with grip, 2 drawer with
        // key, 3 drawer without key, 4 grip-set drawer, 5 and 6 black shelf drawer without and
        // with grip.
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "取手(アイテム)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("壁", "引き出し(取手付き)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("壁", "引き出し(鍵有り)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("壁", "引き出し(鍵無し)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("壁", "引き出し(取手セット)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("黒い棚", "引き出し(取手無し)"));
        shelfgrips.Add(GetUpScreen.GetUpObjEvent("黒い棚", "引き出し(取手有り)"));

        //ドアの鍵
        updoorkeys.Add(GetUpScreen.GetUpObjEvent("壁", "ドアの鍵"));

        //白い棚
        whiteshelfs.Add(GetUpScreen.GetUpObjEvent("白い棚", "グラス有り"));
        whiteshelfs.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "グラス有り"));

    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // Requires the door key flag, then plays the key sound and consumes the key before the
        // base opens the exit with isfirst forced to true.
        if (!Session.GetBoolean("ドアの鍵", false))
            return;

        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");

        base.EscapeDoorOpen(true);
    }

    protected override void UpShowEvent(string upobjtag)
    {
        // With the grip attached, reopening the wall view replaces a with-key or no-key drawer
        // view with the gripped drawer view.
        if(upobjtag == "壁" && !upobjtag.Contains("アイテム") && Session.GetBoolean("取ってつけた",false))
        {
            if(shelfgrips[2].IsActive || shelfgrips[3].IsActive)
            {
                shelfgrips[1].IsActive = true;
                shelfgrips[2].IsActive = false;
                shelfgrips[3].IsActive = false;
            }
                
        }
        base.UpShowEvent(upobjtag);
    }

    //カギ入手時
    public void OnGetDoorKey()
    {
        // 鍵ゲット makes later drawer toggles use the no-key view, which is swapped in here right
        // away.
        Session.SetBoolean("鍵ゲット", true);

        //鍵有り非表示・鍵無し表示
        shelfgrips[2].IsActive = false;
        shelfgrips[3].IsActive = true;

        updoorkeys.ForEach((updoorkey) =>
        {
            updoorkey.IsActive = false;
        });
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    //ワインゲット
    public void OnGetBottle()
    {
        itembottles.ForEach((itembottle) =>
        {
            itembottle.IsActive = false;
        });
        GetItem.ItemGet("St12_Item_Bottole", "ワイン(アイテム)");
        GetUpScreen.Show("ワイン(アイテム)", true);
    }

    //テーブルグラス
    public void OnSetBottle()
    {
        AudioController.Play("Pour");

        tableglasss.ForEach((glass) =>
        {
            // Only variants tagged 有り stay active, so every glass view switches to its wine-filled
            // version.
            glass.IsActive = glass.SearchTag.Contains("有り");
        });

        //アイテム消去
        GetItem.ItemUsed("ワイン(アイテム)");
    }

    //テーブルグラス拡大
    private void TableGlass(int index)
    {
        if (!Session.GetBoolean("ワイン(アイテム)", false))
        {
            // Without the wine, glass n opens close-up n; for example OnTableGlass3 passes 2 and
            // shows テーブルグラスアップ3. With the wine held, any glass pours instead.
            GetUpScreen.Show("テーブルグラスアップ" + (index + 1));
        }
        else
        {
            OnSetBottle();
        }
    }

    public void OnTableGlass1()
    {
        TableGlass(0);
    }

    public void OnTableGlass2()
    {
        TableGlass(1);
    }

    public void OnTableGlass3()
    {
        TableGlass(2);
    }

    public void OnTableGlass4()
    {
        TableGlass(3);
    }

    public void OnTable()
    {
        GetUpScreen.Show("テーブルグラス");
    }

    //グラスゲット
    public void OnGlass()
    {
        itemglasss.ForEach((itemglass) =>
        {
            itemglass.IsActive = false;
        });
        GetItem.ItemGet("St12_Item_Glass", "グラス(アイテム)");
        GetUpScreen.Show("グラス(アイテム)", true);
    }

    private void OnOverDrawer()
    {
        //解錠してない場合
        if (!Session.GetBoolean("解錠", false))
            GetUpScreen.Show("引き出し(ダイヤル)");
        else
            GetObjReference.GetWhiteShelf.OnOverDrawer();

    }

    //数値を設定した時
    private void EventSend(List<int> args)
    {
        // A wrong setting changes nothing; a correct one sets the unlock flag and marks the dial
        // as answered.
        if (MyExtention.ListEqual(args, answers))
        {
            Session.SetBoolean("解錠", true);
            dial.IsAnswer = true;
        }
    }

    //ダイアルのくぼみにグラスを挿入したとき
    public void OnSetDial()
    {
        //グラスを持っていない
        if (!Session.GetBoolean("グラス(アイテム)", false))
            return;

        AudioController.Play("Put");
        // Shows the glass in both white shelf views, then removes the dial set and consumes the
        // glass.
        whiteshelfs.ForEach((whiteshelf) =>
        {
            whiteshelf.IsActive = true;
        });

        //アイテム消去・ダイヤルセット消去
        dialset.IsActive = false;
        GetItem.ItemUsed("グラス(アイテム)");

        //文字盤発光
        dial.IsDialActive = true;

    }

    //引き出しのとってゲット
    public void OnGetShelfGrip()
    {
        shelfgrips[0].IsActive = false;
        GetItem.ItemGet("St12_Item_Handle", "取手(アイテム)");
        GetUpScreen.Show("取手(アイテム)",true);
    }

    //壁の棚
    public void OnWallShelf()
    {
        GetUpScreen.Show("壁");
    }

    //とってくっつけた
    public void OnSetShelfGrip()
    {
        //とってを持っていない
        if(!Session.GetBoolean("取手(アイテム)",false))
            return;

        // UpShowEvent checks this flag before resetting the wall drawer view.
        Session.SetBoolean("取ってつけた", true);

        //壁にとって無し非表示。アップに表示。
        shelfgrips[5].IsActive = false;
        // Swaps the black shelf drawer to its gripped view and the grip-set drawer to the gripped
        // drawer.
        shelfgrips[6].IsActive = true;

        //アップの色々非表示。とって付け表示。
        shelfgrips[4].IsActive = false;
        shelfgrips[1].IsActive = true;

        //アイテム消去
        GetItem.ItemUsed("取手(アイテム)");
    }

    //壁の棚TOP2の引き出し
    public void OnWallShelfOpen()
    {
        // Flips the gripped drawer and the drawer view that matches key progress; for example,
        // before the key is taken, a tap with index 1 active hides it and shows index 2, and the
        // next tap reverses this.
        shelfgrips[1].IsActive = !shelfgrips[1].IsActive;
        if (!Session.GetBoolean("鍵ゲット", false))
            shelfgrips[2].IsActive = !shelfgrips[2].IsActive;
        else
            shelfgrips[3].IsActive = !shelfgrips[3].IsActive;
    }

}
