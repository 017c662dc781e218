/*
 * Runs one escape-room stage. On init it looks up scene objects by screen and name, and gives the
 * medal button panel PushedKeyCheck as its answer callback. Tap handlers then move a single egg
 * item between the fridge, the inventory and three cups. Putting the egg in the gold cup opens a
 * shelf slide and, the first time only, plays the medal button animation with input locked. A
 * correct key sequence reveals the shelf answer and plays a second animation, and the exit door
 * opens only when the door key session flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

/// <summary>
/// ゲーム14ステージ　
/// </summary>
public class GameStage14 : BaseGameManager {

    #region BindObject

    private List<IObjEvent> updoorkeys = new List<IObjEvent>();                 //脱出ドアの鍵俯瞰

    /// <summary>
    /// Shown by OnGetDoorKey in place of the updoorkeys objects once the key is taken.
    /// </summary>
    private IObjEvent after_itemkey;

    /// <summary>
    /// Order matters: SetEgg treats index 0 as the empty-cup state and index 1 as the with-chick
    /// state, and all three cup lists keep that pair first.
    /// </summary>
    private List<IObjEvent> cupgold_eggs = new List<IObjEvent>();               //金カップ

    private List<IObjEvent> cupsilver_eggs = new List<IObjEvent>();             //銀カップ

    private List<IObjEvent> cupbronze_eggs = new List<IObjEvent>();             //銅カップ

    private List<IObjEvent> itemeggs = new List<IObjEvent>();                   //卵アイテム

    private List<IObjEvent> shelfslides = new List<IObjEvent>();                //白い棚のスライド部分

    private IObjEvent whiteshelf_answer;                                        //白い棚回答後

    private IObjEvent whiteshelf_kinniku;                                       //白い棚筋肉

    private MedalButton medalbutton;                                            //メダルボタン
    #endregion
    //正解番号
    //red->2, blue->1, green->0
    readonly List<int> answers = new List<int>() { 0, 0, 0, 0, 0, 1, 1, 2, 2, 2, 2 };

    protected override IEnumerator IInit() {

        // Base initialisation finishes before any of the lookups below run.
        yield return StartCoroutine(base.IInit());

        updoorkeys.Add(GetUpScreen.GetUpObjEvent("メダルボタン","ドアの鍵"));
        after_itemkey = GetUpScreen.GetUpObjEvent("メダルボタン", "鍵無し");

        cupgold_eggs.Add(GetBgObj.GetBgObjEvent("02", "金カップ(ひよこ無し)"));
        cupgold_eggs.Add(GetBgObj.GetBgObjEvent("02", "金カップ(ひよこ有り)"));
        cupgold_eggs.Add(GetUpScreen.GetUpObjEvent("白い棚", "金カップ(ひよこ無し)"));
        cupgold_eggs.Add(GetUpScreen.GetUpObjEvent("白い棚", "金カップ(ひよこ有り)"));
        cupgold_eggs.Add(GetUpScreen.GetUpObjEvent("金カップ", "ひよこ無し"));
        cupgold_eggs.Add(GetUpScreen.GetUpObjEvent("金カップ", "ひよこ有り"));

        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "ひよこ無し"));
        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "ひよこ有り"));
        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "ひよこ無し1"));
        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "ひよこ有り1"));
        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("銀カップ", "ひよこ無し"));
        cupsilver_eggs.Add(GetUpScreen.GetUpObjEvent("銀カップ", "ひよこ有り"));

        cupbronze_eggs.Add(GetBgObj.GetBgObjEvent("02", "銅カップ(ひよこ無し)"));
        cupbronze_eggs.Add(GetBgObj.GetBgObjEvent("02", "銅カップ(ひよこ有り)"));
        cupbronze_eggs.Add(GetUpScreen.GetUpObjEvent("銅カップ", "ひよこ無し"));
        cupbronze_eggs.Add(GetUpScreen.GetUpObjEvent("銅カップ", "ひよこ有り"));

        itemeggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "卵(アイテム)"));
        itemeggs.Add(GetUpScreen.GetUpObjEvent("冷蔵庫", "卵(アイテム)1"));

        shelfslides.Add(GetBgObj.GetBgObjEvent("02", "スライド(閉)"));
        shelfslides.Add(GetBgObj.GetBgObjEvent("02", "スライド(開)"));

        whiteshelf_answer = GetUpScreen.GetUpObjEvent("白い棚", "金カップ(ボタン正解後)");
        whiteshelf_kinniku = GetUpScreen.GetUpObjEvent("白い棚", "筋肉");

        medalbutton = GetUpScreen.GetUpObjComponent<MedalButton>("メダルボタン");
        // Passes PushedKeyCheck so that the medal button reports entered keys back to this class
        // for checking.
        medalbutton.Init(PushedKeyCheck, GetUpScreen);

    }

    protected override IEnumerator IFadeEnd() {

        yield return StartCoroutine(base.IFadeEnd());

    }

    /// <summary>
    /// 戻るボタンがきた時
    /// </summary>
    /// <param name="isfirst"></param>
    protected override void EscapeDoorOpen(bool isfirst = true) {

        //ドアが開く前なら
        if (!Session.GetBoolean("ドアの鍵")) return;

        // Reached only when the key flag is set; the key is consumed before the base class opens
        // the door.
        AudioController.Play("Key_Use");
        GetItem.ItemUsed("ドアの鍵");
        base.EscapeDoorOpen();

    }

    #region 鍵ゲット
    public void OnGetDoorKey() {

        after_itemkey.IsActive = true;

        // Hides every view of the key while after_itemkey shows the keyless state, so the key
        // can't be picked up twice.
        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });
        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");

        GetUpScreen.Show("ドアの鍵");

    }
    #endregion

    #region カップ上昇
    public void OnUpCupGold() {
        GetUpScreen.Show("金カップ");
    }

    public void OnUpCupSilver() {
        GetUpScreen.Show("銀カップ");
    }

    public void OnUpCupBronze() {
        GetUpScreen.Show("銅カップ");
    }
    #endregion

    /// <summary>
    /// 金のカップに卵をセットとアニメーションと卵獲得をする
    /// 卵をセットしたならスライドを開けて解答する
    /// </summary>
    public void OnCupGold() {

        //卵をセットしたなら白い棚のスライドを開ける、それ以外は閉める

        string searchtag = SetEgg(cupgold_eggs) ? "開" : "閉";

        // Each slide object stays visible only if its tag contains the chosen word, so the open
        // and closed slides swap with the cup state.
        shelfslides.ForEach(shelfslide => { shelfslide.IsActive = shelfslide.SearchTag.Contains(searchtag); });

        //開でもスライドアニメ済みならボタン回答
        if (searchtag == "開") {

            // Only the first opening plays the animation; later openings just tell the button the
            // slide is open. Taking the egg back makes SetEgg return false, which closes the slide
            // again.
            if (!Session.GetBoolean("スライドアニメ")) {

                Session.SetBoolean("スライドアニメ", true);
                StartCoroutine(IAnimaStart());

            } else { medalbutton.SlideOpen1(true); }

        } else { medalbutton.SlideOpen1(false); }

    }

    private IEnumerator IAnimaStart() {

        // All toolbar input stays locked until the sequence ends, so taps can't interrupt the
        // animation.
        EventLock(UI.ToolBarType.All, true);
        yield return new WaitForSeconds(0.5f);
        GetUpScreen.Show("メダルボタン");
        yield return medalbutton.Anima1Start();
        yield return new WaitForSeconds(0.5f);
        GetUpScreen.Close();
        EventLock(UI.ToolBarType.All, false);

    }

    /// <summary>
    /// 銀のカップに卵をセットとアニメーションと卵獲得をする
    /// </summary>
    public void OnCupSilver() {

        SetEgg(cupsilver_eggs);

    }

    /// <summary>
    /// 銅のカップに卵をセットとアニメーションと卵獲得
    /// </summary>
    public void OnCupBronze() {

        SetEgg(cupbronze_eggs);

    }

    /// <summary>
    /// ひよこ有りなら卵を獲得する
    /// ひよこ無しのカップのタグがアクティブで、卵があるならアイテム使用してひよこ有りにする
    /// 卵をセットした時だけtrueを返す
    /// </summary>
    /// <param name="cupeggs"></param>
    private bool SetEgg(List<IObjEvent> cupeggs) {
      
        // A chick is showing, so this tap takes the egg back: every with-chick view across screens
        // is hidden and the egg returns to the inventory. It returns false because nothing was
        // placed.
        if (cupeggs[1].IsActive) {

            cupeggs.ForEach(cupegg => { if (cupegg.SearchTag.Contains("ひよこ有り")) cupegg.IsActive = false; });

            OnGetEgg();

            return false;
        }
      
       
        // An egg is placed only when the cup shows empty and the session says the egg item is
        // held. With no egg held, the tap changes nothing and returns false.
        if (cupeggs[0].IsActive && Session.GetBoolean("卵(アイテム)")) {

            AudioController.Play("Btn");
            GetItem.ItemUsed("卵(アイテム)");

            // Turns on every with-chick entry, both the background and the close-up views.
            cupeggs.ForEach(cupegg => { if (cupegg.SearchTag.Contains("ひよこ有り")) cupegg.IsActive = true; });

            return true;
        }

        return false;

    }

    #region 卵ゲット
    public void OnGetEgg() {

        // Clears the fridge egg views if any is still shown, so an egg taken back from a cup also
        // leaves the fridge empty. The item is granted either way.
        if (itemeggs.Count(itemegg => itemegg.IsActive) >= 1)
            itemeggs.ForEach(itemegg => { itemegg.IsActive = false; });

        GetItem.ItemGet("St14_Item_Egg", "卵(アイテム)");

        GetUpScreen.Show("卵(アイテム)");

    }
    #endregion

    /// <summary>
    /// メダルボタンタップ回答により動的に作り出すためイベントタグを付けない
    /// </summary>
    public void OnMedalButton()
    {
        GetUpScreen.Show("メダルボタン");
    }

    /// <summary>
    /// テンキー回答後
    /// </summary>
    /// <param name="pushedkeys"></param>
    void PushedKeyCheck(List<int> pushedkeys)
    {
        // Compares the entered keys with answers. A mismatch only flags an error on the button and
        // leaves the shelf unchanged.
        if (!MyExtention.ListEqual(pushedkeys, answers))
        {
            medalbutton.ErrorOn();
        }
        else
        {
            //回答後は白い棚の筋肉を消して回答後の卵の中身を表示する
            whiteshelf_kinniku.IsActive = false;
            whiteshelf_answer.IsActive = true;

            // Hides both slide states so that only the answered shelf remains visible.
            shelfslides.ForEach(shelfslide => { shelfslide.IsActive = false; });

            // The button is marked answered before the second animation starts.
            medalbutton.IsAnswer = true;
            StartCoroutine(IAnswer());
        }
    }

    private IEnumerator IAnswer()
    {
        
        // Input stays locked for the whole second animation, with a half-second pause on each
        // side.
        EventLock(UI.ToolBarType.All, true);
        yield return new WaitForSeconds(0.5f);
        yield return medalbutton.Anima2Start();
        yield return new WaitForSeconds(0.5f);
        EventLock(UI.ToolBarType.All, false);

    }


}
