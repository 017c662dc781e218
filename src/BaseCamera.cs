/*
 * Wraps the Camera on the same GameObject. FOV and the two screen conversions pass straight
 * through to it, and the component is looked up again on every access. The image-effect flag and
 * the bloom values are only stored here. isfxprouse is set in the inspector and read through
 * IsFxProUse.
 */
using UnityEngine;
using GameExtention;

/// <summary>
/// 同じオブジェクトの Camera を扱うカメラの基本
/// </summary>
public class BaseCamera : BaseObject
{
    /// <summary>
    /// There is no cache, so this is a GetComponent call each time. If there is no Camera, every
    /// member that uses it fails.
    /// </summary>
    Camera GetCamera
    {
        get { return GetComponent<Camera>(); }
    }

    public float FOV
    {
        get { return GetCamera.fieldOfView; }
        set { GetCamera.fieldOfView = value; }
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return GetCamera.ScreenToWorldPoint(position);
    }

    public Ray ScreenPointToRay(Vector3 position)
    {
        return GetCamera.ScreenPointToRay(position);
    }

    /// <summary>
    /// イメージエフェクトの有無
    /// </summary>
    public bool IsImageEffect { get; private set; }

    public void ImageEffectSwitch()
    {
        IsImageEffect = true;
    }

    public void ImageEffectDisable()
    {
        IsImageEffect = false;
    }

    /// <summary>
    /// ブルームの値 (しきい値, 強さ, 広がり)
    /// </summary>
    public Vector3 BloomValue { get; private set; }

    /// <summary>
    /// FxPro (ブルーム) を使うか
    /// </summary>
    [SerializeField] bool isfxprouse = false;

    public bool IsFxProUse()
    {
        return isfxprouse;
    }

    /// <summary>
    /// Stores threshold in x, intensity in y and softness in z. BloomValueInit resets all three to
    /// zero.
    /// </summary>
    public void SetBloomValue(float threshold, float intensity, float softness)
    {
        BloomValue = new Vector3(threshold, intensity, softness);
    }

    public void BloomValueInit()
    {
        BloomValue = Vector3.zero;
    }
}
