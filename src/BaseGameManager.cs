/*
 * Starts an escape-game scene and then passes input and events between its managers. Start loads
 * and merges the scenes, then runs IInit, which finds each child manager component and the
 * UIManager on the UI scene's "UI Root" object and gives each one this singleton and any callbacks
 * it needs. It then runs IFadeEnd, which waits for the camera fade and only after that sets
 * IsInit, so Update begins passing input on. Stage subclasses override IInit, IFadeEnd,
 * EscapeDoorOpen and the close-up callbacks, and they call the base versions first so the shared
 * references are set before they use them. The Session store is cleared when the manager is
 * destroyed.
 */
using System.Collections;
using System.Linq;
using UI;
using System.Collections.Generic;
using EscapeSystem;
using GameExtention;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲームマネージャー
/// </summary>
public class BaseGameManager : Singleton<BaseGameManager>
{
    /// <summary>
    /// 初期化フラグ
    /// </summary>
    public bool IsInit { get; private set; }

    /// <summary>
    /// UIマネージャー起動
    /// </summary>
    public UIManager GetUIManager { get; private set; }

    /// <summary>
    /// カメラコントローラー起動
    /// </summary>
    public CameraController GetCameraCon { get; private set; }

    /// <summary>
    /// 入力イベントトリガー
    /// </summary>
    public InputEventTrigger GetInputEvent { get; private set; }

    /// <summary>
    /// 部屋オブジェ
    /// </summary>
    public BgObjManager GetBgObj { get; private set; }

    /// <summary>
    /// アップ画面
    /// </summary>
    public UpScreenManager GetUpScreen { get; private set; }

    /// <summary>
    /// アイテム
    /// </summary>
    public ItemManager GetItem { get; private set; }

    /// <summary>
    /// ユーティリティーメソッド
    /// </summary>
    public CommonMethod GetCommonMethod { get; private set; }
    /// <summary>
    /// Found on this object itself, not in its children. The close-up callbacks, the
    /// background-move handler and the door sequence all reach scene objects through it.
    /// </summary>
    protected ObjReferenceGroup GetObjReference { get; private set; }

    /// <summary>
    /// 一時停止フラグ
    /// </summary>
    public bool IsPause { get; private set; }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {
        // Session data lasts only as long as this manager; it is deleted when the manager is
        // destroyed.
        Session.AllDelete();
    }

    IEnumerator Start()
    {
        // The order is needed: IInit looks up the merged "UI" scene, so the scenes must be loaded
        // first, and IFadeEnd uses the camera and UI references that IInit assigns.
        yield return SceneMerge.LoadScenes();

        yield return StartCoroutine(IInit());

        yield return StartCoroutine(IFadeEnd());

        //広告切り替え
        if (Singleton<AdManager>.Instance != null)
        {
            // Banners are shown only after setup and the fade have finished, and only when an
            // AdManager exists.
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }
    }

    protected virtual void Update()
    {
        // Input is ignored until IFadeEnd sets IsInit, so taps during loading or the fade reach no
        // manager.
        if (!IsInit) return;

        GetInputEvent.InputUpdate();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual IEnumerator IInit()
    {
        // Passing true to GetComponentInChildren also finds components on inactive children. Every
        // manager found this way is optional and stays null when it is absent.
        GetCommonMethod = transform.GetComponentInChildren<CommonMethod>(true);
        if (GetCommonMethod != null)
        {
            GetCommonMethod.Init(Singleton<BaseGameManager>.Instance);
        }

        GetCameraCon = transform.GetComponentInChildren<CameraController>(true);
        if (GetCameraCon != null)
        {
            GetCameraCon.Init();
        }

        GetBgObj = transform.GetComponentInChildren<BgObjManager>(true);
        if (GetBgObj != null)
        {
            // Background setup is a coroutine and is awaited, so GameInit can activate a stage on
            // objects that are already initialised.
            yield return StartCoroutine(GetBgObj.Init());
        }

        Scene ui_scene = SceneMerge.GetScene("UI");

        //UIルートからUI取ってくる
        GameObject uiobj = ui_scene.GetRootGameObjects().Where(obj => obj.name == "UI Root").FirstOrDefault();

        if (uiobj != null)
        {
            GetUIManager = uiobj.GetComponent<UIManager>();
        }

        if (GetUIManager != null)
        {
            GetUIManager.Init(Singleton<BaseGameManager>.Instance);
            // Each background move reported by the toolbar calls BgMovedEvent.
            GetUIManager.ToolBar.SetBgMoveDelegate(BgMovedEvent);
        }

        GetUpScreen = transform.GetComponentInChildren<UpScreenManager>(true);
        if (GetUpScreen != null)
        {
            // UpScreenManager.Init reads GetCameraCon and GetUIManager straight away, so both must
            // be assigned above before this call.
            GetUpScreen.Init(Singleton<BaseGameManager>.Instance,
                             UpShowEvent,
                             UpCloseEvent,
                             UpAllCloseEvent);
        }

        GetInputEvent = transform.GetComponentInChildren<InputEventTrigger>(true);
        if (GetInputEvent != null)
        {
            GetInputEvent.Init(Singleton<BaseGameManager>.Instance);
        }

        GetItem = transform.GetComponentInChildren<ItemManager>(true);
        if (GetItem != null)
        {
            // ItemUpEvent is empty here and exists for stages to override.
            GetItem.Init(Singleton<BaseGameManager>.Instance, ItemUpEvent);
        }

        GetObjReference = transform.GetComponent<ObjReferenceGroup>();
        if (GetObjReference != null)
        {
            GetObjReference.Init(Singleton<BaseGameManager>.Instance);
        }

        // Runs last because it uses GetBgObj, GetCommonMethod and GetObjReference, which are all
        // assigned above.
        GameInit();

        yield return null;
    }

    protected virtual IEnumerator IFadeEnd()
    {
        // Releasing the fade lock lets the fade run. WaitWhile then checks once per frame until
        // CameraFade reports that it is inactive.
        CameraFade.IsFadeLock = false;

        yield return new WaitWhile(() => CameraFade.IsActive);

        GetCameraCon.GetBgCamera.ImageEffectSwitch();
        GetUIManager.ToolBar.IsToolBarActive(ToolBarType.Bottom, true);
        // Set last, so Update forwards input only once the bottom toolbar is visible.
        IsInit = true;
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // The IsPause checks mean a full-screen ad is shown only on a resume that follows a
        // recorded pause. Repeated pause or resume calls do not show it twice.
        if (pauseStatus)
        {
            if (!IsPause)
            {
                IsPause = true;
            }
        }
        else
        {
            if (IsPause)
            {
                IsPause = false;
                //強制広告表示
                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.FullScreenAdShow();
                }
            }
        }
    }

    /// <summary>
    /// ゲーム初期化
    /// </summary>
    private void GameInit()
    {
        GetBgObj.ActiveStage("部屋", "01");

        GetBgObj.SetBgColor("ステージクリア", MathColor.RGBtoColor(180));

        // The stage above is activated whatever happens, but the door event is registered only
        // when both helpers exist.
        if (GetCommonMethod == null ||
            GetObjReference == null)
        {
            return;
        }

        // ゲーム用メソッド
        GetCommonMethod.SetEvent("脱出ドア", () =>
        {
            // ドア開ける
            EscapeDoorOpen();
        });
    }

    /// <summary>
    /// 左に移動
    /// </summary>
    /// <param name="bgtag"></param>
    public virtual void StageLeftMove(string bgtag)
    {
    }

    /// <summary>
    /// 右に移動
    /// </summary>
    /// <param name="bgtag"></param>
    public virtual void StageRightMove(string bgtag)
    {
    }

    /// <summary>
    /// 背景移動イベント
    /// </summary>
    /// <param name="bgtag"></param>
    protected virtual void BgMovedEvent(string bgtag)
    {
        // Every background move puts the escape door back into its half-open wait state.
        GetObjReference.GetEscapeDoor.HalfOpenWait();
    }

    protected virtual void ItemUpEvent(string itemuptag)
    {
    }

    /// <summary>
    /// アップ基本ウィンドウを閉じる
    /// </summary>
    public virtual void UpScreenClose()
    {
        //閉じる
        GetUpScreen.Close();
    }

    /// <summary>
    /// ぱかぱか登場
    /// </summary>
    /// <param name="defaultobj"></param>
    /// <param name="newobj"></param>
    protected void ActiveChange(BgObjEvent defaultobj, BgObjEvent newobj)
    {
        // Hides one background object and shows another. If both arguments are the same object, it
        // ends up active.
        defaultobj.IsActive = false;
        newobj.IsActive = true;
    }

    /// <summary>
    /// 脱出ドア
    /// </summary>
    protected virtual void EscapeDoorOpen(bool isfirst = true)
    {
        // All toolbars, background collision and the up camera are locked before the door
        // coroutine starts. Stages put a key check in front of this and then call the base
        // version.
        AudioController.Play("Door_Open");

        GetUIManager.ToolBar.IsToolBarActive(ToolBarType.All, false);
        GetBgObj.IsCollLock = true;

        GetCameraCon.GetUpCamera.IsActive = false;

        StartCoroutine(IEscapeDoorOpen(isfirst));
    }

    /// <summary>
    /// An optional coroutine that a subclass can assign. When it is set, it runs to completion
    /// before the door opens.
    /// </summary>
    protected IEnumerator escapedoor_event;
    IEnumerator IEscapeDoorOpen(bool isfirst)
    {
        if (escapedoor_event != null)
        {
            yield return StartCoroutine(escapedoor_event);
        }

        // isfirst comes unchanged from EscapeDoorOpen, which defaults it to true.
        GetObjReference.GetEscapeDoor.Open(isfirst);
    }

    /// <summary>
    /// イベント確認ロック切り替え
    /// </summary>
    /// <param name="islock"></param>
    public void EventLock(ToolBarType toolbar, bool islock = true)
    {
        // Background collision follows islock only while no close-up is open, so Show's setting is
        // left alone during a close-up. With islock true, both IsColl flags become true, the given
        // toolbar is hidden and item collision is turned off. False reverses all four.
        if (!GetUpScreen.IsUp) GetBgObj.IsColl = islock;
        GetUpScreen.IsColl = islock;
        GetUIManager.ToolBar.IsToolBarActive(toolbar, !islock);
        GetItem.IsItemColl(!islock);
    }

    protected virtual void UpShowEvent(string upobjtag)
    { 
        // Each close-up callback does nothing when no ObjReferenceGroup was found.
        if (GetObjReference != null)
            GetObjReference.UpShow(upobjtag);
    }
    protected virtual bool UpCloseEvent(string upobjtag)
    {
        if (GetObjReference != null)
            GetObjReference.UpClose(upobjtag);

        // Returning false lets UpScreenManager.Close go on and reshow the close-up underneath. An
        // override that returns true stops that.
        return false;
    }
    protected virtual void UpAllCloseEvent(string upobjtag) 
    {
        if (GetObjReference != null)
            GetObjReference.UpAllClose(upobjtag);
    }
}
