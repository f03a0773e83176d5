/*
 * Keeps one persistent splash controller. On first Awake it turns off the splash animation and
 * audio. It then either hides the privacy login panel and logs in straight away for a returning
 * user, or shows the panel for a new one. The SDK manager calls Loading when it closes the panel,
 * and that starts the splash animation and audio at most once per run.
 */
using UnityEngine;
using Yodo1Unity;

public class YSMSplashManager : MonoBehaviour
{
    public static YSMSplashManager instance = null;

    public GameObject privateLogin = null;
    public GameObject m_OGSplash = null;

    private static bool isLoading = false;
    
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        // =====隐藏游戏资源=======
        if (privateLogin != null)
        {
            SetSplashLoading(false);

            Yodo1SdkManagerDebug.Log("Yodo1SdkManager.oldUser: " + Yodo1SdkManager.oldUser);
            // ====需要自行处理隐藏其它界面========
            if (Yodo1SdkManager.oldUser == true)
            {
                privateLogin.SetActive(false);
                Yodo1SdkManager.Instance.Login();
            } else
            {
                privateLogin.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 游戏资源加载完成，显示游戏界面
    /// </summary>
    public void Loading()
    {
        if(isLoading == true)
            return;
        
        // Set before the null check, so even a call without a splash object counts, and later
        // calls return early.
        isLoading = true;
        if(m_OGSplash == null)
            return;
        Yodo1SdkManagerDebug.Log("MoMo Loading======");
        SetSplashLoading(true);
    }

    private void SetSplashLoading(bool active)
    {
        if(m_OGSplash == null)
        {
            return;
        }
        m_OGSplash.GetComponent<Animator>().enabled = active;
        m_OGSplash.GetComponent<AudioSource>().enabled = active;
        if (active)
            m_OGSplash.GetComponent<OGSplashAnimationEvents>().Init();
    }
}
