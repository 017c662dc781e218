/*
 * Drives a keypad where each key cycles a texture on its renderer and the Enter key, id 10,
 * submits the per-key counters. OnEnable creates one counter per renderer, and only once. OnTenKey
 * plays the press sound and animation and reports on Enter, and UpTenKey advances the released
 * key's counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TextureTenkey : Tenkey
{
    [SerializeField]
    private List<Texture2D> fonts;

    [SerializeField]
    private List<Renderer> keys; 

    private List<int> pushcounts = new List<int>();

    public override void Init()
    {
    }

    private void OnEnable()
    {
        if (pushcounts.Count == 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                pushcounts.Add(0);
            }
        }
    }

    /// <summary>
    /// テンキー0～9+を表示する関数.
    /// </summary>
    /// <param name="key">テンキーのキー ０～９.</param>
    public override void OnTenKey(EscapeSystem.UpObjEvent key)
    {        
        var keyid = 0;
        // Strips the prefix, so "Key3" gives 3, and a name that fails to parse gives 0.
        var name = key.ObjName.Replace("Key", string.Empty);
        int.TryParse(name, out keyid);

        //ボタンのアニメーション再生.
        AudioController.Play("Tenkey_Btn");
        key.AnimationPlay(0, "押す");
        
        //Enterボタンの場合はこの処理.
        if (keyid == 10)
        {
            if (this.pushedkey_delegate != null)
            {
                pushedkey_delegate(pushcounts);
            }
        }
    }

    public override void UpTenKey(EscapeSystem.UpObjEvent key)
    {
        var keyid = 0;
        var name = key.ObjName.Replace("Key", string.Empty);
        int.TryParse(name, out keyid);
        // Key ids are 1-based: Key1 uses pushcounts[0], and Key0 gives -1, which the range check
        // skips.
        var indexid = keyid - 1;

        //ボタンのアニメーション再生.
        base.UpTenKey(key);
        
        if (keyid != 10)
        {
            // Finds the renderer whose name equals the digits left after removing "Key", for
            // example "3".
            var myframe = keys.Where((obj) => obj.name == name).FirstOrDefault();
            if (myframe != null && indexid >= 0 && indexid < pushcounts.Count)
            {
                // Wraps around the fonts list. With 4 textures a counter goes 0, 1, 2, 3, then
                // back to 0.
                pushcounts[indexid] = pushcounts[indexid] < fonts.Count - 1 ? pushcounts[indexid] + 1 : 0;
                myframe.material.mainTexture = fonts[pushcounts[indexid]];
            }
        }
    }
}
