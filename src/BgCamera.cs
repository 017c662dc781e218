/// <summary>
/// 背景カメラ
/// </summary>
public class BgCamera : BaseCamera
{
    /// <summary>
    /// アップ表示中の背景エフェクト
    /// </summary>
    public bool IsUpEffect { get; set; }

    public void Init()
    {
        if (!this.IsActive)
        {
            this.IsActive = true;
        }
    }
}
