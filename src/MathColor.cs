using UnityEngine;

/// <summary>
/// 色の計算
/// </summary>
public static class MathColor
{
    /// <summary>
    /// 0～255 の値から灰色
    /// </summary>
    public static Color RGBtoColor(float value)
    {
        value /= 255f;
        return new Color(value, value, value);
    }
}
