/*
 * Runs a chain of Session flags. The pot is taken, filled at the sink, set on the hob, heated by
 * the lever, taken back and poured into the cup noodle, which is then eaten with the fork.
 * Separately, a keypad code sets the unlock flag that the door override requires. Handlers show
 * and hide UpObjEvent lists at fixed indices, and the particle systems gathered in IInit switch on
 * when the lever tween ends. The lever and noodle steps lock every toolbar and release it after a
 * timed wait.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EscapeSystem;


public class GameStage11:BaseGameManager {

    //1での鍵
    List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

    //IH
    List<UpObjEvent> uppots = new List<UpObjEvent>();
    /// <summary>
    /// Holds every particle system found under the hob pots and the item pot views, so
    /// LeverTweenFinish can switch them all on at once.
    /// </summary>
    List<ParticleSystem> uppoteffects = new List<ParticleSystem>();

    //　背景のアイテム
    List<IObjEvent> items = new List<IObjEvent>();

    TweenPosition lever;
    //　鍋に水
    List<UpObjEvent> itemuppots = new List<UpObjEvent>();

    //　カップ麺
    List<UpObjEvent> bgnoodles = new List<UpObjEvent>();
    List<UpObjEvent> upnoodles = new List<UpObjEvent>();
    ParticleSystem noodleeffect;
    ParticleSystem bgeffect;
    IObjEvent nonnoodle;

    //　テンキーの鍵
    BgObjEvent bgtenkey;

    //テンキー
    TenkeyBase.Tenkey2D tenkey;
    /// <summary>
    /// Code the keypad input must equal for TenKeyPushReceiver to unlock.
    /// </summary>
    List<int> answers = new List<int> { 0, 8, 1, 0 };


    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());
        
        //===========================================
        //IH上鍋取得、エフェクト取得
        //===========================================
        uppots.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "鍋(水無し)"));
        uppots.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "鍋(水有り)"));

        // Indices 2 and 3 are the close-up hob without and with water; OnIH and OnIHLever treat
        // index 3 being active as a filled pot on the hob.
        uppots.Add(GetUpScreen.GetUpObjEvent("IHの拡大", "鍋(水無し)"));
        uppots.Add(GetUpScreen.GetUpObjEvent("IHの拡大", "鍋(水有り)"));

        uppots.ForEach((uppot) =>
        {
            // Searches inactive children too; a pot without a particle system is skipped instead
            // of adding null.
            ParticleSystem ps = uppot.GetComponentInChildren<ParticleSystem>(true);
            if (ps != null)
                uppoteffects.Add(ps);
        });

        //===========================================
        //背景のアイテム取得
        //===========================================
        items.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "鍋(アイテム)"));
        items.Add(GetUpScreen.GetUpObjEvent("カウンターのIH", "フォーク(アイテム)"));

        lever = GetUpScreen.GetUpObjComponent<TweenPosition>("IHの拡大", "レバー");
        // LeverTweenFinish runs whenever this tween finishes, which is why it guards against
        // repeat calls.
        lever.SetOnFinished(LeverTweenFinish);

        //===========================================
        // 　鍋に水
        //===========================================
        itemuppots.Add(GetUpScreen.GetUpObjEvent("鍋(アイテム)", "水無し"));
        itemuppots.Add(GetUpScreen.GetUpObjEvent("鍋(アイテム)", "水有り"));

        //===========================================
        //　鍋のエフェクト取得
        //===========================================
        itemuppots.ForEach((uppot) =>
        {
            ParticleSystem ps = uppot.GetComponentInChildren<ParticleSystem>(true);
            if (ps != null)
                uppoteffects.Add(ps);
        });

        //===========================================
        //カップ麺
        //===========================================
        upnoodles.Add(GetUpScreen.GetUpObjEvent("カップ麺1", "蓋"));
        upnoodles.Add(GetUpScreen.GetUpObjEvent("カップ麺1", "中身(お湯無し)"));
        upnoodles.Add(GetUpScreen.GetUpObjEvent("カップ麺1", "中身(空)"));

        bgnoodles.Add(GetUpScreen.GetUpObjEvent("ソファ", "カップ麺(蓋有り)"));
        bgnoodles.Add(GetUpScreen.GetUpObjEvent("ソファ", "カップ麺(蓋無し)"));
        // Steam on the background uncovered noodle, switched on when water is poured and off when
        // the noodle is eaten.
        bgeffect = bgnoodles[1].GetComponentInChildren<ParticleSystem>(true);
        nonnoodle = GetUpScreen.GetUpObjEvent("ソファ", "カップ麺(中身無し)");

        noodleeffect = upnoodles[1].GetComponentInChildren<ParticleSystem>(true);

        //===========================================
        //テンキー
        //===========================================
        bgtenkey = GetBgObj.GetBgObjEvent("01", "テンキー");

        tenkey = GetUpScreen.GetUpObjComponent<TenkeyBase.Tenkey2D>("テンキー");
        // Registers the handler that checks each submitted code.
        tenkey.Init(TenKeyPushReceiver);

    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    protected override void EscapeDoorOpen(bool isfirst = true)
    {
        // The door stays shut until a correct keypad code has set the unlock flag.
        if (!Session.GetBoolean("解錠", false))
            return;

        base.EscapeDoorOpen(true);
    }

    //カギ入手時
    public void OnGetDoorKey()
    {
        updoorkeys.ForEach((updoorkey) =>
        {
            updoorkey.IsActive = false;
        });
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    //鍋ゲット
    public void OnGetPot()
    {
        items[0].IsActive = false;
        GetItem.ItemGet("St11_Item_Pot_01", "鍋(アイテム)");
        GetUpScreen.Show("鍋(アイテム)", true);
    }

    //フォークゲット
    public void OnGetFork()
    {
        items[1].IsActive = false;
        GetItem.ItemGet("St11_Item_Fork", "フォーク(アイテム)");
        GetUpScreen.Show("フォーク(アイテム)", true);
    }

    //上IH
    public void OnUpIH()
    {
        GetUpScreen.Show("IHの拡大");
    }

    //下IH
    public void OnIH()
    {
        // A filled pot on the hob can be taken back only after the lever has run; otherwise a tap
        // places a held pot with water onto the hob.
        if (uppots[3].IsActive)
        {
            //レバートゥイーン終了がオンの時
            if (Session.GetBoolean("レバートゥイーン終了", false))
            {
                uppots.ForEach((uppot) =>
                {
                    uppot.IsActive = false;
                });
                // Hides all four hob pot views and returns the pot as an item with its filled
                // icon.
                GetItem.ItemGet("St11_Item_Pot_02", "鍋(アイテム)");
                GetUpScreen.Show("鍋(アイテム)", true);
            }
        }
        else
        {
            if (Session.GetBoolean("鍋(アイテム)", false) && itemuppots[1].IsActive)
            {
                //アイテム消去
                GetItem.ItemUsed("鍋(アイテム)");

                uppots.ForEach((uppot) =>
                {
                    // Only views tagged 水有り stay active, so indices 1 and 3 show and 0 and 2 hide.
                    uppot.IsActive = uppot.SearchTag.Contains("水有り");
                });
            }
        }
    }

    //レバー引いた時
    public void OnIHLever()
    {

        // The lever responds only to a filled pot on the close-up hob.
        if (!uppots[3].IsActive)
            return;
        // Locks every toolbar and disables the lever's collider so it cannot be pulled again;
        // LeverTweenFinish releases the lock later.
        EventLock(UI.ToolBarType.All, true);
        lever.Play();
        lever.GetCollider2D().enabled = false;
    }

    private void LeverTweenFinish()
    {
        // The flag makes the rest run once; any later finish, such as the end of the reverse play
        // started below, returns here.
        if (Session.GetBoolean("レバートゥイーン終了", false))
            return;
        
        AudioController.Play("Switch");
        Session.SetBoolean("レバートゥイーン終了", true);

        //疑似条件分岐
        lever.delay = 1f;
        lever.PlayReverse();

        uppoteffects.ForEach((uppoteffect) =>
        {
            uppoteffect.SetActive(true);
        });

        // Releases the toolbar lock set in OnIHLever 1.5 seconds after the effects start.
        CoroutineCommon.Wait(1.5f, () =>
        {
            EventLock(UI.ToolBarType.All, false);
        });
    }

    //シンクを押した時
    public void OnSink()
    {
        //鍋を持っていない場合
        if (!Session.GetBoolean("鍋(アイテム)", false) && !itemuppots[1].IsActive)
            return;

        //既に水を入れた場合
        if (Session.GetBoolean("鍋に水入れた", false))
            return;

        AudioController.Play("Water_02");
        // The flag makes filling a one-time step; the item views then switch to the with-water
        // variant.
        Session.SetBoolean("鍋に水入れた", true);
        itemuppots.ForEach((uppot) =>
        {
            uppot.IsActive = uppot.SearchTag.Contains("水有り");
        });

        // Returns the pot to its inventory frame, switches its icon to the filled one and reopens
        // its close-up.
        GetItem.ItemUsedToFrame("鍋(アイテム)");
        GetItem.ItemTexChange("St11_Item_Pot_02", "鍋(アイテム)");
        GetUpScreen.Show("鍋(アイテム)", true);
    }

    //カップ麺上
    public void OnUpNoodle()
    {
        GetUpScreen.Show("カップ麺1");
    }

    //カップ麺
    public void OnNoodle()
    {
        // The cup noodle moves through three views in order: lidded, uncovered without hot water,
        // then empty; each tap acts on whichever is active.
        if (upnoodles[0].IsActive)
        {
            //蓋を開ける
            upnoodles[0].IsActive = false;
            upnoodles[1].IsActive = true;

            bgnoodles[0].IsActive = false;
            bgnoodles[1].IsActive = true;
        }
        //蓋が開いている場合
        else if (upnoodles[1].IsActive)
        {
            //まだ鍋を持っている場合
            if (Session.GetBoolean("鍋(アイテム)", false))
            {
                //鍋に水入れた状態かつレバー操作済みの場合
                if (itemuppots[1].IsActive && Session.GetBoolean("レバートゥイーン終了", false))
                {
                    // Pouring needs the pot still held, filled and heated by the lever; steam
                    // shows on both views and the pot is consumed.
                    bgeffect.SetActive(true);
                    Session.SetBoolean("カップ麺にお湯入れた", true);
                    GetItem.ItemUsed("鍋(アイテム)");
                    noodleeffect.SetActive(true);
                }
            }
            else
            {
                // Eating needs the pot already used, hot water poured and the fork held.
                if (Session.GetBoolean("カップ麺にお湯入れた", false) && Session.GetBoolean("フォーク(アイテム)", false))
                {
                    var audio = AudioController.Play("Noodle");
                    bgeffect.SetActive(false);
                    nonnoodle.IsActive = true;

                    // Input stays locked for the eating sound's length plus half a second, and
                    // only then is the fork consumed and the empty view shown.
                    EventLock(UI.ToolBarType.All, true);

                    CoroutineCommon.Wait(audio.clipLength + 0.5f, () =>
                    {
                        EventLock(UI.ToolBarType.All, false);

                        GetItem.ItemUsed("フォーク(アイテム)");
                        upnoodles[1].IsActive = false;
                        upnoodles[2].IsActive = true;
                    });
                }
            }
        }
        //カップ麺が空の場合
        else if (upnoodles[2].IsActive)
        {
            GetUpScreen.Show("カップ麺2");
        }
    }

    //テンキー
    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    //テンキーを押した時
    private void TenKeyPushReceiver(List<int> pushedKey)
    {
        //番号違いだった場合
        if (!MyExtention.ListEqual(pushedKey, answers))
        {
            // A wrong code only triggers the keypad's error response and leaves the flags
            // unchanged.
            tenkey.TenkeyErr();
        }
        else
        {
            Session.SetBoolean("解錠", true);
            // Sets IsColl false on the background keypad object and lights the success lamp once
            // unlocked.
            bgtenkey.IsColl = false;
            tenkey.SetLampActive(TenkeyBase.TenkeySystemInfo.Success, true);
        }
    }

}
