/*
 * Two flags that tell whether the SDK's publish channel code is exactly "4399" or "233". Each read
 * asks the SDK again.
 */
using Yodo1Unity;

/// <summary>
/// 发布渠道判断
/// </summary>
public static class Yodo1Channelnterface
{
    public static bool IS_4399
    {
        get { return Yodo1U3dUtils.GetPublishChannelCode() == "4399"; }
    }

    public static bool IS_233
    {
        get { return Yodo1U3dUtils.GetPublishChannelCode() == "233"; }
    }
}
