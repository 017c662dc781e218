// Stand-in for NGUI (Tasharen Entertainment): the widgets UIWidget, UIBasicSprite, UI2DSprite and
// UILabel. Nothing is drawn; a widget holds its size and content. A label set to ResizeHeight
// takes the height of its text's lines (each character one font size wide).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public int width { get { return mWidth; } set { mWidth = value; } }
    public virtual int height { get { return mHeight; } set { mHeight = value; } }

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }

    /// <summary>No anchor targets in the stand-in: the rectangle is the one set.</summary>
    public void UpdateAnchors() { }

    /// <summary>Fits the widget's box collider to its size (NGUITools.UpdateWidgetCollider).</summary>
    public void ResizeCollider()
    {
        var box2d = GetComponent<BoxCollider2D>();
        if (box2d != null) box2d.size = new Vector2(width, height);
        var box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(width, height, box.size.z);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    public override int height
    {
        get
        {
            if (overflowMethod != Overflow.ResizeHeight) return base.height;
            int lines = 0;
            foreach (var line in (text ?? "").Split('\n'))
                lines += Mathf.Max(1, Mathf.CeilToInt(line.Length * fontSize / (float)width));
            return lines * fontSize;
        }
        set { base.height = value; }
    }
}
