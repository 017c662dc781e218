/*
 * Keypad whose display is a row of sprite slots filled like a calculator. The newest key always
 * lands in the first slot, and older keys shift one slot along. Each press also appends a value
 * from tapflags to the base's pushedkeys, so the list checked on enter holds one value per press.
 * Clear removes the newest press from both the list and the slots. sprites[0] is the look given to
 * slots when they are cleared.
 */
using EscapeSystem;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TenkeyBase;

public class St21_Tenkey : Tenkey2DBase
{
    [SerializeField]
    private List<Sprite> sprites;

    [SerializeField]
    private Transform display;

    private List<UI2DSprite> displays;

    private int tapcount;

    private List<int> tapflags;

    public St21_Tenkey()
    {
        displays = new List<UI2DSprite>();
        // Value recorded per key digit: key 0 records 0, and key n records 2 to the power n-1; for
        // example key 3 records 4 and key 9 records 256.
        tapflags = new List<int>() { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256 };
    }

    public override void Init(PushedKeyCheck pushedevent)
    {
        base.Init(pushedevent);

        // Slots are taken from the display's children, inactive ones included.
        var children = display.GetAllChildren<UI2DSprite>(true);
        children.ForEach((temp) => displays.Add(temp));
        // tapcount is how many slots currently hold a typed key.
        tapcount = 0;
    }


    public override void OnTenKey(UIBasicSprite key)
    {
        AudioController.Play("Tenkey_Btn");

        var value = 0;
        int.TryParse(key.cachedGameObject.name, out value);

        // Once every slot is filled, further keys only play the sound.
        if (tapcount >= displays.Count)
        {
            return;
        }
        pushedkeys.Add(tapflags[value]);

        // Shifts existing entries one slot along, working from the end back to slot 1; for
        // example, after keys 3 then 5, slot 1 shows 3 and slot 0 shows 5.
        for (int i = tapcount; i > 0; i--)
        {
            if (i - 1 >= 0)
            {
                displays[i].sprite2D = displays[i - 1].sprite2D;
            }
            else
            {
                break;
            }
        }
        displays[0].sprite2D = sprites[value];
        tapcount++;
    }

    public override void OnEnterKey()
    {
        AudioController.Play("Tenkey_Btn");

        base.OnEnterKey();
    }

    public override void OnClearKey()
    {
        AudioController.Play("Tenkey_Btn");

        if (pushedkeys.Count >= 1)
        {
            pushedkeys.RemoveAt(pushedkeys.Count - 1);

            // Shifts slots toward the front, dropping slot 0, which holds the newest key; the last
            // used slot is then blanked.
            for (int i = 0; i < tapcount; i++)
            {
                if (i + 1 <= displays.Count - 1)
                {
                    displays[i].sprite2D = displays[i + 1].sprite2D;
                }
                else
                {
                    break;
                }
            }

            displays[tapcount - 1].sprite2D = sprites[0];
            tapcount--;
        }
        else

        {
            // With no recorded keys, the slot count is simply set back to zero.
            tapcount = 0;
        }
    }

    public override void PushedKeyClear()
    {
        base.PushedKeyClear();
        while (tapcount > 0) displays[--tapcount].sprite2D = sprites[0];
    }

    protected override IEnumerator ITenkeyErrActive()
    {
        // Slots stay hidden while the base error blink runs.
        displays.ForEach((display) => display.SetActive(false));
        yield return StartCoroutine(base.ITenkeyErrActive());
        displays.ForEach((display) => display.SetActive(true));
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if (!IsSuccessLamp)
        {
            displays.ForEach((display) => display.SetActive(true));
        }
    }

    public override void SetLampActive(TenkeySystemInfo index, bool isactive)
    {
        base.SetLampActive(index, isactive);
        displays.ForEach((display) => display.SetActive(false));
    }
}
