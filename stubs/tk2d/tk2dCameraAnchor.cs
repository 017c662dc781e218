// Stand-in for 2D Toolkit (tk2d): tk2dBaseSprite.Anchor and tk2dCameraAnchor, which puts its object
// at an anchor point of a camera's screen (plus an offset in pixels).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera;
    public Vector2 AnchorOffsetPixels;
    public tk2dBaseSprite.Anchor AnchorPoint = tk2dBaseSprite.Anchor.UpperLeft;

    public void ForceUpdateTransform()
    {
        if (AnchorCamera == null) return;
        int a = (int)AnchorPoint;
        var pos = AnchorCamera.ScreenToWorldPoint(new Vector3((a % 3) * 0.5f * Screen.width + AnchorOffsetPixels.x, (a / 3) * 0.5f * Screen.height + AnchorOffsetPixels.y, 0f));
        pos.z = transform.position.z;
        transform.position = pos;
    }
}
