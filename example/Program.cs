// The start: plays Unity's part for the game's first scene (builds and wakes its objects, runs a
// frame after each action) and the game's calls, reading the player's actions one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Yodo1Unity;

// The app key and region set here are what the start-up test expects to find in the SDK's
// InitWithConfig line.
YSMData data = new YSMData { ANDROID_APP_KEY = "example-app-key", ANDROID_REGION_CODE = "CN" };
// AddComponent copies each property of the anonymous object into the component's field of the same
// name, by reflection. It then runs Awake at once, because a new GameObject starts active.
new GameObject("Yodo1SdkManager").AddComponent<Yodo1SdkManager>(new { ysmData = data });

GameObject privateLogin = new GameObject("PrivateLogin");
// The object is deactivated before any component is added, so AddComponent skips YSMLogin's Awake.
// Awake runs only when something later calls SetActive(true) on this object.
privateLogin.SetActive(false);
Toggle toggle = privateLogin.AddComponent<Toggle>();
// The login gets this same Toggle as togCheckMark, and the toggle action below flips it, so both
// see one isOn value.
YSMLogin login = privateLogin.AddComponent<YSMLogin>(new { togCheckMark = toggle });

GameObject splash = new GameObject("OGSplash");
splash.AddComponent<Animator>();
splash.AddComponent<AudioSource>();
splash.AddComponent<OGSplashAnimationEvents>();
// This object is built last, so its Awake runs with both objects already in place. The anonymous
// property names must match its field names; otherwise GetField returns null and SetValue throws
// NullReferenceException.
new GameObject("YSMSplashManager").AddComponent<YSMSplashManager>(new { privateLogin, m_OGSplash = splash });

Yodo1SdkManager game = Yodo1SdkManager.Instance;
string line;
// ReadLine returns null at the end of input, which ends the loop. Each line is one action followed
// by one frame.
while ((line = Console.ReadLine()) != null)
{
    // A blank line gives an empty array, so FirstOrDefault gives null. No case matches null, so
    // the line is reported as an unknown action and still gets a frame.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Both are reset for each line. Only wait moves game time on and only back releases a key, so
    // every other action runs a frame of zero seconds.
    float seconds = 0;
    List<KeyCode> released = new List<KeyCode>();
    switch (words.FirstOrDefault())
    {
        case "toggle":
            toggle.isOn = !toggle.isOn;
            login.OnToggleValueChange(toggle.isOn);
            break;
        case "start":
            login.StartGameButtonDelegate();
            break;
        case "terms":
            login.TermsLinkButtonDelegate();
            break;
        case "policy":
            login.PolicyLinkButtonDelegate();
            break;
        case "back":
            // Escape counts as released only during this line's frame, because Frame clears the
            // released keys once every Update has run.
            released.Add(KeyCode.Escape);
            break;
        case "pause":
        case "resume":
            EngineLoop.Focus(words[0] == "resume");
            break;
        case "wait":
            seconds = float.Parse(words[1]);
            break;
        case "scene":
            SceneManager.LoadScene(int.Parse(words[1]));
            break;
        case "logout":
            Yodo1U3dAccount.Logout();
            break;
        case "video":
            game.ShowAdVideo(state => Console.WriteLine("video: " + state));
            break;
        case "interstitial":
            game.ShowAdInterstitial(state => Console.WriteLine("interstitial: " + state));
            break;
        case "event":
            game.AnalyticsData(words[1], words[2]);
            break;
        case "swrve":
            // For example, swrve buy item=sword gold=5 sends event buy with the properties
            // item=sword and gold=5.
            game.SwrveAnalyticsData(words[1], Properties(words.Skip(2)));
            break;
        case "swrve-user":
            game.SwrveUserAnalyticsData(Properties(words.Skip(1)));
            break;
        case "appsflyer":
            game.AppsflyerUserAnalyticsData(words[1], words[2]);
            break;
        case "param":
            Console.WriteLine(words[1] + " = " + game.GetOnlineString(words[1], words[2]));
            break;
        case "flag":
            Console.WriteLine(words[1] + " = " + game.GetOnlineBool(words[1], bool.Parse(words[2])));
            break;
        case "push":
            // Every word from the sixth on is joined into the message. For example, push daily 7
            // 3600 Come back gives key daily, id 7, time 3600, title Come and message back.
            game.PushNotification(words[1], int.Parse(words[2]), long.Parse(words[3]), words[4], string.Join(' ', words.Skip(5)));
            break;
        case "unpush":
            game.CanclePushNotification(words[1], int.Parse(words[2]));
            break;
        default:
            Console.WriteLine("unknown action: " + line);
            break;
    }
    EngineLoop.Frame(seconds, released.ToArray());
}

static Dictionary<string, string> Properties(IEnumerable<string> pairs)
{
    // Each word splits at its first '=', so a=b=c gives key a and value b=c. A word without '='
    // throws IndexOutOfRangeException, and a repeated key throws ArgumentException.
    return pairs.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
}
