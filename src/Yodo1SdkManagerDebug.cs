using UnityEngine;

/// <summary>
/// Yodo1SdkManager 的日志输出
/// </summary>
public static class Yodo1SdkManagerDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
