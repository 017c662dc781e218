/*
 * Cycles cable heights for a light puzzle. Each pull advances that cable's index through the
 * serialized heights, wrapping to zero, and hands the three indices to the callback from SetEvent.
 * It then slides the cable's local y toward the chosen height for a quarter second with its
 * collider off, re-enabling it and firing the SetEndEvent callback at the end.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ElectricLight : MonoBehaviour {

    public delegate void LightHeightCheck(List<int> pointcounts);
    private LightHeightCheck lightheight_delegate;

    [SerializeField]
    private List<float> heights;
    private List<int> pointcounts = new List<int>(){ 0, 0, 0 };
    private float tapcount;
    private Action endevent;

    public void DownCable(EscapeSystem.UpObjEvent upobj) {
        AudioController.Play("St09_Pulls");
        upobj.GetColl.enabled = false;
        int temp = 0;
        // The object name selects the cable's slot in pointcounts; a name that fails to parse
        // selects slot 0.
        int.TryParse(upobj.ObjName, out temp);
        int count = pointcounts[temp];
        // With three heights, successive pulls give 0, 1, 2, 0.
        count = count < heights.Count - 1 ? count + 1 : 0;
        pointcounts[temp] = count;

        if(lightheight_delegate != null) lightheight_delegate(pointcounts);
        StartCoroutine(ICableMove(upobj, heights[count]));
    }

    public void MoveedCable(){

    }

    private IEnumerator ICableMove(EscapeSystem.UpObjEvent upobj, float height) {
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.25f;
        while(diff <= interval) {
            diff = Time.timeSinceLevelLoad - starttime;
            Vector3 temp = upobj.LocalPosition;
            // The lerp starts from the current y each frame, so the cable eases in; once
            // diff/interval reaches 1 the cable lands exactly on the height.
            float to = Mathf.Lerp(temp.y, height, diff / interval);
            temp.y = to;
            upobj.LocalPosition = temp;
            yield return null;
        }

        upobj.GetColl.enabled = true;
        if(endevent != null) endevent();
    }
    

    public void SetEvent(LightHeightCheck callback) {
        lightheight_delegate = callback; 
    }
    public void SetEndEvent(Action callback) { endevent = callback; }
}
