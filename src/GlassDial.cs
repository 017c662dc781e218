/*
 * Turns a set of dials through ten fixed angles and reports how many steps each dial has taken.
 * Each tap in OnDial advances that dial's step count and plays a rotation tween. It also switches
 * off the dial's collider, so the dial cannot be tapped while it turns. DialTweenFinish runs when
 * the tween ends: it switches the collider back on, parks the tween at the reached angle and sends
 * every dial's step count to the callback given to Init. While the open object is shown, taps are
 * ignored.
 */
using System.Collections.Generic;
using TenkeyBase;
using UnityEngine;

public class GlassDial : MonoBehaviour
{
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

    [SerializeField]
    private GameObject dialobj;

    public bool IsDialActive
    {
        get
        {
            return dialobj.activeSelf;
        }

        set
        {
            dialobj.SetActive(value);
        }
    }

    /// <summary>
    /// Dial angles in degrees about z, indexed by step count 0 to 9; each tap moves a dial one
    /// entry further.
    /// </summary>
    private List<float> rotes;

    private List<TweenRotation> tweens;

    private List<int> tapcounts;

    private PushedKeyCheck eventsend;

    public GlassDial()
    {
        tweens = new List<TweenRotation>();
        rotes = new List<float>()
        {
            18.0f,
            -16.0f,
            -51.0f,
            -90.0f,
            -127.0f,
            -162.0f,
            -196.0f,
            -234.0f,
            -270.0f,
            -308.0f,
        };
        // One step counter per dial, indexed by the number parsed from the dial's object name;
        // four entries, so names must parse to 0 through 3.
        tapcounts = new List<int> { 0, 0, 0, 0 };
    }

    public void Init(PushedKeyCheck _event)
    {
        open.SetActive(false);
        eventsend = _event;
    }

    public void OnDial(TweenRotation dial)
    {
        if (IsAnswer)
        {
            return;
        }
        AudioController.Play("Btn");

        var indexid = 0;
        // A name that does not parse leaves indexid at 0 and turns the first dial.
        int.TryParse(dial.name, out indexid);
        var from = dial.from;
        from.z = rotes[tapcounts[indexid]];
        dial.from = from;

        // Wraps after the last angle: at step 9 the next step is 0.
        tapcounts[indexid] = tapcounts[indexid] < rotes.Count - 1 ? tapcounts[indexid] + 1 : 0;

        var to = dial.to;
        // Going from step 9 back to 0 ends at -341 rather than 18, so the tween keeps turning in
        // the negative direction instead of swinging back; for example from -308 to -341.
        if (tapcounts[indexid] != 0)
        {
            to.z = rotes[tapcounts[indexid]];
        }
        else
        {
            to.z = -341.0f;
        }
        dial.to = to;

        // Switched back on in DialTweenFinish, so a dial cannot be tapped again while it is
        // turning.
        dial.GetCollider2D().enabled = false;

        dial.Play();
    }

    public void DialTweenFinish(Collider2D coll2d)
    {
        var indexid = 0;
        int.TryParse(coll2d.name, out indexid);
        coll2d.enabled = true;

        var dial = coll2d.GetComponent<TweenRotation>();

        var from = dial.from;
        from.z = rotes[tapcounts[indexid]];
        dial.from = from;
        // Resetting to the new start angle, which is the reached step, leaves the dial resting
        // there; for step 0 that is 18, about a full turn from the -341 the tween just reached.
        dial.ResetToBeginning();

        if(eventsend != null)
        {
            eventsend(tapcounts);
        }
    }
}
