/*
 * Restarts the splash Animator from its first frame and plays the AudioSource, both found on this
 * same object.
 */
using UnityEngine;

public class OGSplashAnimationEvents : MonoBehaviour
{
    /// <summary>
    /// 从第一帧重新播放开场动画和声音
    /// </summary>
    public void Init()
    {
        GetComponent<Animator>().Rebind();
        GetComponent<AudioSource>().Play();
    }
}
