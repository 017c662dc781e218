/*
 * Numeric keypad that shows typed keys as text. Each digit key appends the labels entry for that
 * digit to a display label, and clear removes the last character. A hint object is visible only
 * while the display is empty. The display label is hidden during the base class's error blink and
 * whenever a lamp is switched, and OnEnable shows it again unless the success lamp is on.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

public class St20_Tenkey : Tenkey2DBase
{
    [SerializeField]
    private UILabel display_label;

    [SerializeField]
    private List<string> labels;

    [SerializeField]
    private GameObject hint;

    private string label;

    public override void OnTenKey(UIBasicSprite key)
    {
        // Stops taking keys when the base's displaycount equals the current text length.
        if (displaycount == display_label.text.Length)
        {
            return;
        }

        AudioController.Play("Tenkey_Btn");
        if (hint.activeSelf)
        {
            hint.SetActive(false);
        }

        base.OnTenKey(key);

        var value = 0;
        int.TryParse(key.cachedGameObject.name, out value);
        // The key object's name is parsed as the index into labels; a name that does not parse
        // uses entry 0.
        label = PublicMethod.StringBuild(label, labels[value]);
        display_label.text = label;
    }

    public override void PushedKeyClear()
    {
        base.PushedKeyClear();
        label = string.Empty;
        display_label.text = label;
        hint.SetActive(true);
    }

    protected override IEnumerator ITenkeyErrActive()
    {
        display_label.SetActive(false);
        yield return StartCoroutine(base.ITenkeyErrActive());
        display_label.SetActive(true);
    }

    public override void OnClearKey()
    {
        AudioController.Play("Tenkey_Btn");
        base.OnClearKey();

        if (string.IsNullOrEmpty(label))
        {
            return;
        }

        // Drops exactly one trailing character, whatever the length of the labels entry that added
        // it.
        if (label.Length >= 1)
        {
            label = label.Remove(label.Length - 1);
        }
        display_label.text = label;

        // The hint comes back once the last character is gone.
        if (!hint.activeSelf && display_label.text.Length == 0)
        {
            hint.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if (!IsSuccessLamp)
        {
            display_label.SetActive(true);
        }
    }

    public override void SetLampActive(TenkeySystemInfo index, bool isactive)
    {
        base.SetLampActive(index, isactive);
        // Hidden on every lamp change, whether the lamp is switched on or off.
        display_label.SetActive(false);
    }
}
