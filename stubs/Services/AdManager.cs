// Stand-in for the ad services (AdManager: banners, rectangle, icon, full-screen and "good" ads;
// AdEscapeBaner: the escape banner). No ad network: each call is logged to ServiceLog.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>Ads switched off (set after a review).</summary>
    public static bool IsExclusion;

    /// <summary>The scene's AdManager, or null.</summary>
    public static AdManager Instance { get { return FindObjectOfType<AdManager>(); } }

    public void BannerShow(string name) { ServiceLog.Add("AdManager.BannerShow " + name); }
    public void BannerHide(string name) { ServiceLog.Add("AdManager.BannerHide " + name); }
    public void RectangleShow(string name) { ServiceLog.Add("AdManager.RectangleShow " + name); }
    public void RectangleHide(string name) { ServiceLog.Add("AdManager.RectangleHide " + name); }
    public void IconShow() { ServiceLog.Add("AdManager.IconShow"); }
    public void GoodAdShow() { ServiceLog.Add("AdManager.GoodAdShow"); }
    public void FullScreenAdShow() { ServiceLog.Add("AdManager.FullScreenAdShow"); }
}

public class AdEscapeBaner : MonoBehaviour
{
    public void Show() { ServiceLog.Add("AdEscapeBaner.Show"); }
    public void Hide() { ServiceLog.Add("AdEscapeBaner.Hide"); }
}
