/*
 * Runs the consent login screen. A toggle records whether the player accepted the terms and
 * privacy policy. The start button then either logs in through the SDK manager or shows an alert
 * asking the player to read the policy. Two link buttons open the terms and policy pages. Awake
 * pushes the default accepted state into the toggle before any click can happen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yodo1Unity;

public class YSMLogin : MonoBehaviour
{
    [SerializeField]
    private Toggle togCheckMark = default;
    private bool IsReadPolicyAndTerms = true;

    private void Awake()
    {
        togCheckMark.isOn = IsReadPolicyAndTerms;

        OnToggleValueChange(IsReadPolicyAndTerms);
    }

    /// <summary>
    /// 开始游戏按钮点击回调
    /// </summary>
    public void StartGameButtonDelegate()
    {
        Yodo1SdkManagerDebug.Log("是否阅读用户政策和隐私协议: " + IsReadPolicyAndTerms);
        if (IsReadPolicyAndTerms == true)
        {
            StartGame();
        } 
        else
        {
            Yodo1SdkManager.Instance.PleaseReadPolicy();
        }
    }

    public void StartGame()
    {
        // Saving the old-user flag to PlayerPrefs before login means the splash manager hides this
        // screen and logs in directly on later launches.
        Yodo1SdkManager.oldUser = true;

        Yodo1SdkManager.Instance.Login();
    }

    /// <summary>
    /// 查看《服务协议》查询链接的回调
    /// </summary>
    public void TermsLinkButtonDelegate()
    {
        Yodo1SdkManagerDebug.Log("TermsLinkButtonDelegate");
        Dictionary<string, string> hashtable = new Dictionary<string, string>();

        Yodo1U3dUtils.openWebPage(Yodo1SdkManager.Instance.GetTermsLink(), hashtable);
    }

    /// <summary>
    /// 查看《隐私政策》的回调
    /// </summary>
    public void PolicyLinkButtonDelegate()
    {
        Yodo1SdkManagerDebug.Log("PolicyLinkButtonDelegate");
        Dictionary<string, string> hashtable = new Dictionary<string, string>();

        Yodo1U3dUtils.openWebPage(Yodo1SdkManager.Instance.GetPolicyLink(), hashtable);
    }

    /// <summary>
    /// 切换 toggle 状态的回调
    /// </summary>
    /// <param name="_value"></param> 开关状态
    public void OnToggleValueChange(bool _value)
    {
        Yodo1SdkManagerDebug.Log("OnToggleValueChange value: " + _value);
        // Reads the toggle rather than _value. The two match when the toggle fires the event, and
        // in Awake the toggle was set just before the call.
        IsReadPolicyAndTerms = togCheckMark.isOn;
    }
}
