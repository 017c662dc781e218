/*
 * Runs an eleven-press medal keypad and its opening animations. Init caches the display lamps and
 * two frame sequences from upper-screen objects, so it must run before any press or animation.
 * Each press lights its key and the next lamp and records the key's numeric name. On the eleventh
 * press the list goes to the check delegate, and ErrorOn resets the list and lamps. IsAnswer
 * mirrors the open object's active state and blocks all further input.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

public class MedalButton : MonoBehaviour
{
    [SerializeField]
    private GameObject error;

    [SerializeField]
    private GameObject open;

    public bool IsAnswer
    {
        get
        {
            return open.activeSelf;
        }

        set
        {
            open.SetActive(value);
        }
    }

    private List<int> pushedkeys = new List<int>();

    private List<GameObject> displays = new List<GameObject>();

    private PushedKeyCheck keycheck;

    private UpScreenManager upscreen;

    private List<GameObject> anima1 = new List<GameObject>();

    private List<GameObject> anima2 = new List<GameObject>();

    private List<UpObjEvent> animaparents = new List<UpObjEvent>();

    public void Init(PushedKeyCheck _keycheck, UpScreenManager _upscreen)
    {
        this.keycheck = _keycheck;
        this.upscreen = _upscreen;

        // Lamp order follows the order of these children, because a lamp's index equals the number
        // of presses recorded before it.
        var childTransform = upscreen.GetUpObjEvent("メダルボタン", "ディスプレイ").CacheTransform.GetAllChildren<Transform>(true);
        childTransform.ForEach((temp) => this.displays.Add(temp.gameObject));

        animaparents.Add(upscreen.GetUpObjEvent("メダルボタン", "アニメーション1"));
        for (int i = 0; i < animaparents[0].CacheTransform.childCount; i++)
        {
            anima1.Add(animaparents[0].CacheTransform.GetChild(i).gameObject);
        }

        animaparents.Add(upscreen.GetUpObjEvent("メダルボタン", "アニメーション2"));
        for (int i = 0; i < animaparents[1].CacheTransform.childCount; i++)
        {
            anima2.Add(animaparents[1].CacheTransform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 正解を押した時の.
    /// </summary>
    /// <param name="coll2d"></param>
    /// <param name="obj"></param>
    public void OnButtonPress(Collider2D coll2d, GameObject obj)
    {
        // Ignores the press when the puzzle is solved, during the 0.5 second error display, or
        // while this key is still lit from its previous press.
        if(IsAnswer || error.activeSelf || obj.activeSelf)
        {
            return;
        }
        AudioController.Play("Tenkey_Btn");

        var indexid = 0;
        // A collider name that does not parse as an integer is recorded as 0.
        int.TryParse(coll2d.name, out indexid);
        obj.SetActive(true);
        // The lamp index is the count before adding, so the first press lights displays[0] and the
        // eleventh lights displays[10].
        displays[pushedkeys.Count].SetActive(true);
        pushedkeys.Add(indexid);

        // Fires only at exactly eleven entries, and passes the live list that ErrorOn later
        // clears.
        if (this.keycheck != null && pushedkeys.Count == 11)
        {
            keycheck(pushedkeys);
        }
    }

    public void OnButtonRelease(Collider2D coll2d, GameObject obj)
    {
        if(IsAnswer || !obj.activeSelf)
        {
            return;
        }

        // The key stays lit for 0.1 second after release, and presses on it are ignored until
        // then.
        CoroutineCommon.Wait(0.1f, () => obj.SetActive(false));
    }

    /// <summary>
    /// Clears the entered sequence and all lamps so a new attempt starts from lamp 0, then flashes
    /// the error object for 0.5 second.
    /// </summary>
    public void ErrorOn()
    {
        AudioController.Play("Tenkey_Error");
        pushedkeys.Clear();
        displays.ForEach((display) => display.SetActive(false));
        error.SetActive(true);
        CoroutineCommon.Wait(0.5f, () => error.SetActive(false));
    }

    public Coroutine Anima1Start()
    {
        return StartCoroutine(_Anima1Start());
    }

    /// <summary>
    /// Shows one frame at a time, hiding the previous one every 0.2 seconds, and leaves the last
    /// frame visible. With 3 frames the sequence is 0, then 1, then 2, taking about 0.6 seconds.
    /// </summary>
    private IEnumerator _Anima1Start()
    {
        AudioController.Play("Tenkey_Open");
        for (int i = 0; i < anima1.Count; i++)
        {
            if(i >= 1)
            {
                anima1[i - 1].SetActive(false);
            }
            anima1[i].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    public void SlideOpen1(bool isactive)
    {

        // Toggles only the final frame, which is the one the animation leaves showing.
        anima1[anima1.Count - 1].SetActive(isactive);
    }

    public Coroutine Anima2Start()
    {
        // Hides the first animation's parent so its last frame does not stay on screen under the
        // second animation.
        animaparents[0].IsActive = false;
        return StartCoroutine(_Anima2Start());
    }

    private IEnumerator _Anima2Start()
    {
        AudioController.Play("Tenkey_Open");
        for (int i = 0; i < anima2.Count; i++)
        {
            if (i >= 1)
            {
                anima2[i - 1].SetActive(false);
            }
            anima2[i].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    public void SlideOpen2(bool isactive)
    {
        anima2[anima2.Count - 1].SetActive(isactive);
    }
}
