/*
 * Holds an old-user flag and an app key and region code for Android and iOS in an asset made from
 * the editor menu. The SDK manager reads the pair matching the build target at startup.
 */
using UnityEngine;

/// <summary>
/// 游戏初始化参数
/// 游戏使用到的参数可以配置存储在这个ScriptableObject 中，
/// 比如聚合广告可以将应用到的 AppKey 配置在这里
/// </summary>
[CreateAssetMenu (fileName = "YSMDataAsset", menuName = "创建 YSM 数据")]
public class YSMData : ScriptableObject {

    [Header ("是否老用户")]
    public bool isOldUser = false;

    /// Android 游戏Item
    [Header ("Android AppKey")]
    public string ANDROID_APP_KEY = string.Empty;
    [Header ("Android RegionCode")]
    public string ANDROID_REGION_CODE = string.Empty;

    /// iOS 游戏Item
    [Header ("iOS AppKey")]
    public string IOS_APP_KEY = string.Empty;
    [Header ("iOS RegionCode")]
    public string IOS_REGION_CODE = string.Empty;
    
}
