/*
 * Runs a stage built around a cup, a tube that fills in three pours, a ball that triggers a frame
 * animation, and a keypad. IInit collects object events and, for tube levels and animation frames,
 * the child GameObjects of three transforms in hierarchy order, so child order fixes which frame
 * each index shows. The cup cycles between its empty and filled entries as OnFaucet fills it and
 * OnWaterInjection pours it, with tubecount tracking the pours. TenKeyPushReceiver sets "解錠" on a
 * match and EscapeDoorOpen waits for it.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using TenkeyBase;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameStage18 : BaseGameManager
{
    private List<IObjEvent> updoorkeys = new List<IObjEvent>();

    // -- カップ --
    private IObjEvent itemcup;
    private List<IObjEvent> cups = new List<IObjEvent>();
    private List<GameObject> bgtubes = new List<GameObject>();
    private List<GameObject> uptubes = new List<GameObject>();
    private IObjEvent waterlevel;
    /// <summary>
    /// Number of pours so far, 0 to 3; it indexes the tube level child to show next.
    /// </summary>
    private int tubecount;

    // -- ボール --
    private List<IObjEvent> bgkinnikus = new List<IObjEvent>();
    private List<GameObject> kinnikus = new List<GameObject>();

    // -- テンキー --
    private BgObjEvent bgtenkey;
    private Tenkey2DtoSprite tenkey;
    /// <summary>
    /// Expected keypad sequence, compared against each entry the keypad reports.
    /// </summary>
    private List<int> answers = new List<int> {4, 3, 1, 4};

    #region OverrideMethod

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // カップ
        itemcup = GetUpScreen.GetUpObjEvent("黒い棚", "カップ(アイテム)");
        cups.Add(GetUpScreen.GetUpObjEvent("カップ(アイテム)", "空"));
        cups.Add(GetUpScreen.GetUpObjEvent("カップ(アイテム)", "水入り"));

        var temp = GetBgObj.GetBgObjEvent("04", "チューブ").CacheTransform;
        for (var i = 0; i < temp.childCount; i++)
        {
            bgtubes.Add(temp.GetChild(i).gameObject);
        }

        waterlevel = GetUpScreen.GetUpObjEvent("チューブ", "注ぐ");

        temp = GetUpScreen.GetUpObjEvent("チューブ", "水位").CacheTransform;
        for (var i = 0; i < temp.childCount; i++)
        {
            uptubes.Add(temp.GetChild(i).gameObject);
        }

        // ボール
        bgkinnikus.Add(GetBgObj.GetBgObjEvent("02", "カップ(ボール無し)"));
        bgkinnikus.Add(GetBgObj.GetBgObjEvent("02", "カップ(ボール有り)"));
        bgkinnikus.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "カップ(ボール無し)"));
        bgkinnikus.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "カップ(ボール有り)"));
        temp = GetUpScreen.GetUpObjEvent("白い棚", "筋肉").CacheTransform;
        for (var i = 0; i < temp.childCount; i++)
        {
            kinnikus.Add(temp.GetChild(i).gameObject);
        }

        // テンキー
        bgtenkey = GetBgObj.GetBgObjEvent("01", "テンキー");
        tenkey = GetUpScreen.GetUpObjComponent<Tenkey2DtoSprite>("テンキー");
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

    public void OnGetDoorKey()
    {
        updoorkeys.ForEach(updoorkey => { updoorkey.IsActive = false; });

        GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        GetUpScreen.Show("ドアの鍵", true);
    }

    public void OnGetCup()
    {
        itemcup.IsActive = false;
        GetItem.ItemGet("St18_Item_Cup_01", "カップ(アイテム)");
        GetUpScreen.Show("カップ(アイテム)", true);
    }

    public void OnFaucet()
    {
        // Fills only when the cup is held and still empty, so a second faucet click does nothing.
        if (!Session.GetBoolean("カップ(アイテム)") || cups[1].IsActive) return;
        AudioController.Play("Water_01");
        cups[0].IsActive = false;
        cups[1].IsActive = true;
        GetItem.ItemUsedToFrame("カップ(アイテム)");
        GetItem.ItemTexChange("St18_Item_Cup_02", "カップ(アイテム)");
        GetUpScreen.Show("カップ(アイテム)", true);
    }

    // -- チューブ関連 --

    public void OnUpTube()
    {
        GetUpScreen.Show("チューブ");
    }

    public void OnWaterInjection()
    {
        // Pours only with a filled cup and fewer than three pours; e.g. at tubecount 1 it hides
        // level 0, shows level 1 and moves to 2.
        if (!Session.GetBoolean("カップ(アイテム)") || !cups[1].IsActive || tubecount > 2) return;
        AudioController.Play("Water_01");
        if (tubecount >= 1)
        {
            bgtubes[tubecount - 1].SetActive(false);
            uptubes[tubecount - 1].SetActive(false);
        }

        bgtubes[tubecount].SetActive(true);
        uptubes[tubecount].SetActive(true);
        tubecount += 1;

        cups[0].IsActive = true;
        cups[1].IsActive = false;
        // The third pour (tubecount 3) hides the pour target and consumes the cup; earlier pours
        // keep it and reset its texture to empty.
        if (tubecount > 2)
        {
            waterlevel.IsActive = false;
            GetItem.ItemUsed("カップ(アイテム)");
        }
        else
        {
            GetItem.ItemUsedToFrame("カップ(アイテム)");
            GetItem.ItemTexChange("St18_Item_Cup_01", "カップ(アイテム)");
        }
    }

    public void OnGetBall()
    {
        // Swaps the second-to-last tube child for the last in both views, so each list needs at
        // least two children; e.g. with four children, level 2 left by the third pour gives way to
        // child 3.
        bgtubes[bgtubes.Count - 2].SetActive(false);
        bgtubes[bgtubes.Count - 1].SetActive(true);
        uptubes[uptubes.Count - 2].SetActive(false);
        uptubes[uptubes.Count - 1].SetActive(true);

        GetItem.ItemGet("St18_Item_Ball", "ボール(アイテム)");
        GetUpScreen.Show("ボール(アイテム)", true);
    }

    // -- ボール関連 --

    public void OnSetBall()
    {
        if (!Session.GetBoolean("ボール(アイテム)"))
            return;
        AudioController.Play("Btn");
        // Entries whose SearchTag contains "有り" turn on and the rest off; the animation's end
        // reverses this with "無し".
        bgkinnikus.ForEach(bgkinniku => { bgkinniku.IsActive = bgkinniku.SearchTag.Contains("有り"); });
        kinnikus[0].SetActive(true);
        GetItem.ItemUsed("ボール(アイテム)");
        StartCoroutine(IKinnikuAnimaStart());
    }

    private IEnumerator IKinnikuAnimaStart()
    {
        // Toolbar input stays locked for the whole run, about 7.45 seconds by the waits below, and
        // unlocks just before the ball is handed back.
        EventLock(ToolBarType.All);
        AudioController.Play("Btn");
        yield return new WaitForSeconds(0.5f);
        // Yielding the Coroutine returned by RotateKinniku waits for it, so each step holds its
        // new frame for its wait time before the next; the indices used need at least eight
        // frames.
        yield return RotateKinniku(0, 1);
        yield return RotateKinniku(1, 2);
        yield return new WaitForSeconds(1.0f);
        yield return RotateKinniku(2, 1);
        yield return RotateKinniku(1, 0);
        yield return new WaitForSeconds(1.0f);
        yield return RotateKinniku(0, 7);
        yield return RotateKinniku(7, 6);
        yield return RotateKinniku(6, 5, 0.25f);
        yield return RotateKinniku(5, 4);
        yield return new WaitForSeconds(1.0f);
        yield return RotateKinniku(4, 3);
        yield return RotateKinniku(3, 2);
        yield return new WaitForSeconds(1.0f);
        yield return RotateKinniku(2, 1, 0.1f);
        yield return RotateKinniku(1, 0, 0.1f);
        kinnikus[0].SetActive(false);

        bgkinnikus.ForEach(bgkinniku => { bgkinniku.IsActive = bgkinniku.SearchTag.Contains("無し"); });

        yield return new WaitForSeconds(0.25f);
        EventLock(ToolBarType.All, false);
        GetItem.ItemGet("St18_Item_Ball", "ボール(アイテム)");
        GetUpScreen.Show("ボール(アイテム)", true);
    }

    /// <summary>
    /// Wraps IRotateKinniku in StartCoroutine so the caller can yield on it and wait for the step
    /// to finish.
    /// </summary>
    private Coroutine RotateKinniku(int index1, int index2, float waittime = 0.25f)
    {
        return StartCoroutine(IRotateKinniku(index1, index2, waittime));
    }

    private IEnumerator IRotateKinniku(int index1, int index2, float waittime)
    {
        kinnikus[index1].SetActive(false);
        kinnikus[index2].SetActive(true);
        yield return new WaitForSeconds(waittime);
    }

    // -- テンキー --

    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    private void TenKeyPushReceiver(List<int> pushedkey)
    {
        // A mismatch only gives error feedback, leaving "解錠" unset so the door stays shut.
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
