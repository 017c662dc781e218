// Stand-in for NGUI (Tasharen Entertainment): layout and scrolling — UIAnchor, UIGrid, UIPanel,
// UIScrollView, UIScrollBar, UICenterOnChild — and NGUITools.AddChild.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 pixelOffset;
    public bool runOnlyOnce = true;

    void Start() { AnchorUpdate(); }

    void Update()
    {
        if (!runOnlyOnce) AnchorUpdate();
    }

    /// <summary>Puts the object at its side of the screen, moved by pixelOffset.</summary>
    public void AnchorUpdate()
    {
        var cam = UICamera.mainCamera;
        if (cam == null) return;
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
            : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? Screen.width : Screen.width * 0.5f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? Screen.height : Screen.height * 0.5f;
        var pos = cam.ScreenToWorldPoint(new Vector3(x + pixelOffset.x, y + pixelOffset.y, 0f));
        pos.z = transform.position.z;
        transform.position = pos;
    }
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Lays the active children out in cells, line by line, in child order.</summary>
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; ++c)
        {
            var t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(along * cellWidth, -line * cellHeight, t.localPosition.z);
            ++i;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    /// <summary>No clipping: the whole screen.</summary>
    public Vector2 GetViewSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    Vector3 start;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { start = transform.localPosition; }

    /// <summary>Scrolls back to where the view started.</summary>
    public void ResetPosition() { transform.localPosition = start; }
}

public class UIScrollBar : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
    /// <summary>The stand-in scroll view does not scroll: nothing to centre.</summary>
    public void Recenter()
    {
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, on the parent's layer, local transform reset.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        var t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
