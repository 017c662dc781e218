// Stand-in for NGUI (Tasharen Entertainment): UICamera, UIButton and UIEventTrigger. The UI camera turns
// a touch into NGUI's events: the enabled 2D collider under the touch, on an active object, gets
// "OnPress(true)" when the touch begins on it, "OnPress(false)" when that touch ends (wherever), and
// "OnClick" when it ends on it. UIButton runs its onClick delegates then; isEnabled is its collider's
// state, as in NGUI. UIEventTrigger runs its onPress / onRelease delegates.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    GameObject pressed;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (var ui in FindObjectsOfType<UICamera>())
                if (ui.enabled) return ui.cachedCamera;
            return null;
        }
    }

    void Update()
    {
        var cam = cachedCamera;
        if (cam == null || !cam.enabled) return;
        foreach (var touch in Input.touches)
        {
            var coll = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(touch.position));
            var hit = coll != null ? coll.gameObject : null;
            if (touch.phase == TouchPhase.Began)
            {
                pressed = hit;
                if (hit != null) hit.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (pressed != null) pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                if (hit != null && hit == pressed) hit.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                pressed = null;
            }
        }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var c2d = GetComponent<Collider2D>();
            if (c2d != null) return c2d.enabled;
            var c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            var c2d = GetComponent<Collider2D>();
            if (c2d != null) c2d.enabled = value;
            var c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }
}
