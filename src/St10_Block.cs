/*
 * Tracks eight on/off buttons as 0/1 flags. A button toggles only when its press and release land
 * on the same sprite, and after each toggle the whole list goes to the delegate. Init must run
 * first because it creates the eight slots.
 */
using UnityEngine;
using System.Collections.Generic;
using TenkeyBase;

public class St10_Block : MonoBehaviour
{
    protected PushedKeyCheck pushedkey_delegate;
    private List<int> pushedbuttons = new List<int>();

    private SpriteRenderer button_sprite;

    /// <summary>
    /// 初期化処理.
    /// </summary>
    /// <param name="pushedevent"></param>
    public void Init(PushedKeyCheck pushedevent)
    {
        for (int i = 0; i < 8; i++)
        {
            pushedbuttons.Add(0);
        }
        pushedkey_delegate = pushedevent;
    }

    /// <summary>
    /// ボタン.
    /// </summary>
    /// <param name="button"></param>
    public void OnButtonPress(SpriteRenderer button)
    {
        button_sprite = button;
    }
    /// <summary>
    /// ボタン二触ったか.
    /// </summary>
    /// <param name="button"></param>
    public void OnButtonRelease(SpriteRenderer button)
    {
        // A release counts only after a press was recorded. The stored sprite is never reset, so
        // later releases on that same button also count.
        if (button_sprite == null)
        {
            return;
        }

        if (button_sprite.transform != button.transform)
        {
            return;
        }

        AudioController.Play("Tenkey_Btn");

        int value = 0;

        // The button's name is used as its slot index, so it must be 0 to 7.
        int.TryParse(button.name, out value);

        button.enabled = !button.enabled;

        // A hidden sprite records 1 and a visible one records 0.
        pushedbuttons[value] = button.enabled ? 0 : 1;

        if (pushedkey_delegate != null)
        {
            pushedkey_delegate(pushedbuttons);
        }
    }
}
