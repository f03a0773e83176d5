/// <summary>
/// 广告播放结果
/// </summary>
public enum Yodo1AdvertState
{
    SUCCESSFUL,
    FAIL,
    NOADVERT
}
