/*
 * Starts the built Example.dll as its own dotnet process, writes a script of actions to its input
 * with environment variables the example's engine and SDK classes read, and asserts on what it
 * prints. Run gives each process a new empty folder, so PlayerPrefs.txt is absent and every run is
 * a first start. RunIn lets a test reuse one folder, so later runs see what earlier ones saved.
 * Order is checked by comparing IndexOf positions with Assert.InRange, and Count counts literal
 * occurrences.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the example as a player does: a fresh folder, the stand-ins' environment variables, one
/// action a line (';' here), and reads what it prints.
/// </summary>
public class ExampleTests
{
    /// <summary>
    /// The tests take this printed line as the sign that the game got past its checks. It is
    /// expected in the minor, resume-game and splash tests, and forbidden when the real-name check
    /// forces an exit.
    /// </summary>
    private const string GameContinues = "popUpCheckAndroidPrivate Hide";

    private static string Run(string input, string environment = "")
    {
        return RunIn(Directory.CreateTempSubdirectory().FullName, input, environment);
    }

    private static string RunIn(string folder, string input, string environment = "")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        foreach (string variable in environment.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = variable.Split('=', 2);
            // Each space-separated word splits at its first '=', so YODO1_AGE=15
            // YODO1_PLAYTIME=700 sets two variables. Values cannot hold spaces, and a word without
            // '=' throws IndexOutOfRangeException.
            start.Environment[pair[0]] = pair[1];
        }
        using Process process = Process.Start(start);
        // Each ';' becomes a line break, and one more ends the last action, so start;wait 2
        // becomes two lines. An empty script still sends one blank line, which the example reads
        // as an unknown action with one frame.
        process.StandardInput.Write(input.Replace(';', '\n') + "\n");
        // Closing input makes the example's ReadLine return null and ends its loop. Without this,
        // ReadToEnd would wait on a process that waits for more input.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    private static int Count(string output, string text)
    {
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void StartUp_InitialisesTheSdkWithYsmData_PrivacyDialogFirstOnGooglePlay()
    {
        string output = Run("", "YODO1_CHANNEL=GooglePlay YODO1_AGE=10");

        int init = output.IndexOf("InitWithConfig OFFLINE, app key example-app-key, region CN");
        // InRange from 0 to init requires the privacy dialog to be printed and to come before
        // InitWithConfig. Age 10 is under LimitAge (13), hence the True expected next.
        Assert.InRange(output.IndexOf("privacy dialog for example-app-key"), 0, init);
        Assert.Contains("Ads SetTagForUnderAgeOfConsent(True)", output);
        Assert.InRange(output.IndexOf("SetLoginDelegate"), init, output.IndexOf("QueryUserAgreementAndPrivacyInfo"));
        // With YODO1_CHANNEL unset, the channel code is empty and the test expects no privacy
        // dialog.
        Assert.DoesNotContain("privacy dialog", Run(""));
    }

    [Fact]
    public void FirstStart_ShowsConsentScreenAndKeepsSplashStill_ReturningPlayerLogsInByItself()
    {
        // All three runs share one folder, so each run reads the PlayerPrefs.txt the previous one
        // left. The first run shows the consent screen, the second starts the game, and the third
        // expects a login with no screen.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string first = RunIn(folder, "");
        string second = RunIn(folder, "start;wait 2");
        string third = RunIn(folder, "");

        Assert.Contains("PrivateLogin active: True", first);
        Assert.Contains("OGSplash Animator enabled: False", first);
        Assert.DoesNotContain("[Yodo1] Login", first);
        Assert.Contains("[Yodo1] Login Channel", second);
        Assert.DoesNotContain("PrivateLogin active: True", third);
        Assert.Contains("[Yodo1] Login Channel", third);
    }

    [Fact]
    public void ConsentBox_UntickedAsksToReadThePolicy_TickedLogsIn()
    {
        // The test expects the box to start ticked. The first toggle unticks it, so the first
        // start only shows the read-the-policy alert; the second toggle ticks it again for a
        // single login.
        string output = Run("toggle;start;toggle;start");

        Assert.InRange(output.IndexOf("alert 提示: 请阅读用户协议和隐私政策"), 0, output.IndexOf("[Yodo1] Login"));
        Assert.Equal(1, Count(output, "[Yodo1] Login Channel"));
    }

    [Fact]
    public void TermsAndPolicyLinks_OpenTheirAddresses()
    {
        string output = Run("terms;policy");

        Assert.Contains("openWebPage https://sdk.example/terms.html", output);
        Assert.Contains("openWebPage https://sdk.example/privacy.html", output);
    }

    [Fact]
    public void Login_SubmitsUserChecksRealNameHidesConsentAndStartsSplash()
    {
        string output = Run("start");

        int submit = output.IndexOf("SubmitUser {\"UserId\":\"channel-device-");
        // The expected order is SubmitUser, then IndentifyUser, then the last deactivation of
        // PrivateLogin. UserId channel-device- is the login type Channel, lowercased, before the
        // device id.
        Assert.InRange(output.IndexOf("IndentifyUser channel-device-"), submit, output.LastIndexOf("PrivateLogin active: False"));
        Assert.Contains("OGSplash Animator enabled: True", output);
        Assert.Contains("OGSplash AudioSource enabled: True", output);
        Assert.Contains("OGSplash Animator.Rebind\n[Unity] OGSplash AudioSource.Play", output);
    }

    [Theory]
    [InlineData("YODO1_CHANNEL=OPPO UNITY_NETWORK=off", "没有网络连接，请打开网络后重新启动游戏。 [确定] pressed\n[Unity] Application.Quit", "SubmitUser")]
    [InlineData("UNITY_NETWORK=off", "SubmitUser {\"UserId\":null,\"PlayerId\":\"device-", "[Yodo1] Login")]
    [InlineData("YODO1_CHANNEL=4399", GameContinues, "[Yodo1] Login")]
    [InlineData("YODO1_CHANNEL=233", "[Yodo1] Login Device", "Login Channel")]
    [InlineData("YODO1_LOGIN=fail", "alert 提示: 登录失败，请重新登录", "IndentifyUser")]
    public void Login_FollowsChannelAndNetwork(string environment, string expected, string unexpected)
    {
        // The rows expect these outcomes. OPPO offline shows a no-network alert and quits before
        // SubmitUser. With no channel and offline, a user with null UserId is submitted and no
        // login happens. 4399 goes on without login. 233 logs in by Device. A failed login shows
        // an alert and skips the real-name check.
        string output = Run("start", environment);

        Assert.Contains(expected, output);
        Assert.DoesNotContain(unexpected, output);
    }

    [Fact]
    public void Minor_WarnedOnceUnderTenMinutes_ThenTimeOverExits()
    {
        // A 15-year-old with 700 s allowed gets a tick every 60 s of game time. After wait 200,
        // ticks have come at 60, 120 and 180; remaining first drops under 600 at the second tick
        // (700 - 120 = 580), yet only one notice is expected. After wait 600, the twelfth tick at
        // 720 finds played 720 not under 700, so ticking stops and time over is reported.
        string output = Run("start;wait 200;wait 600", "YODO1_AGE=15 YODO1_PLAYTIME=700");

        Assert.Contains(GameContinues, output);
        Assert.Equal(1, Count(output, "您好，当前剩余时间已不足10分钟。"));
        Assert.EndsWith("alert 提示: 未成年人已到最大游戏时长 [确定] pressed\n[Unity] LoadScene(0)\n[Yodo1] exit dialog: confirmed\nexitCallback, msg = 1\n[Unity] Application.Quit\n", output);
    }

    [Fact]
    public void RealNameCheckForceExit_ShowsExitAlert_AgainWhenFocusReturns()
    {
        // pause sends focus false and each resume sends true. With the exit dialog cancelled, the
        // test expects the failed-check alert twice and the game never continuing.
        string output = Run("start;resume;pause;wait 2;resume;wait 2", "YODO1_VERIFY=exit YODO1_EXIT=cancel");

        Assert.Equal(2, Count(output, "alert 提示: 认证失败，退出游戏... [确定] pressed\n[Yodo1] exit dialog: cancelled"));
        Assert.DoesNotContain(GameContinues, output);
    }

    [Fact]
    public void RealNameCheckResumeGame_ContinuesWithoutPlaytimeKeeper()
    {
        string output = Run("start", "YODO1_VERIFY=resume");

        Assert.Contains(GameContinues, output);
        Assert.DoesNotContain("StartPlaytimeKeeper", output);
        Assert.DoesNotContain("alert", output);
    }

    [Fact]
    public void Logout_ReturnsToSceneZeroUnlessThere()
    {
        // The active scene starts at build index 0, so the first logout loads nothing. After scene
        // 1, logout is expected to load scene 0 exactly once.
        string output = Run("logout;scene 1;logout");

        Assert.Equal(1, Count(output, "LoadScene(0)"));
        Assert.InRange(output.IndexOf("LoadScene(1)"), 0, output.IndexOf("LoadScene(0)"));
    }

    [Theory]
    [InlineData("", "video: SUCCESSFUL")]
    [InlineData("YODO1_VIDEO=none", "alert 提示: 暂无广告！ [确定] pressed\nMoMo Log Yodo1SDK InvokeVideoDelegate\nvideo: NOADVERT")]
    public void RewardedVideo_ReportsItsState(string environment, string expected)
    {
        // YODO1_VIDEO=none makes VideoIsReady false, and the test then expects a no-ad alert and
        // NOADVERT. Otherwise ShowVideo reports success, finish and close at once.
        Assert.Contains(expected, Run("video", environment));
    }

    [Fact]
    public void Interstitial_IsSuccessful()
    {
        Assert.Contains("interstitial: SUCCESSFUL", Run("interstitial"));
    }

    [Fact]
    public void Analytics_ReachTheSdkWithTheirProperties()
    {
        string output = Run("event level_up 3;swrve buy item=sword gold=5;swrve-user vip=1;appsflyer purchase 9");

        Assert.Contains("customEvent level_up: default=3", output);
        Assert.Contains("customEventSwrve buy: item=sword, gold=5", output);
        Assert.Contains("UserUpdateSwrve vip=1", output);
        Assert.Contains("customEventAppsflyer purchase: default=9", output);
    }

    [Fact]
    public void OnlineParameters_OnlineValueElseDefault()
    {
        // Values come from YODO1_PARAM_ plus the key. greeting gives hi; other is unset, so
        // fallback is kept; and ads=true overrides the default false.
        string output = Run("param greeting hello;param other fallback;flag ads false", "YODO1_PARAM_greeting=hi YODO1_PARAM_ads=true");

        Assert.Contains("greeting = hi", output);
        Assert.Contains("other = fallback", output);
        Assert.Contains("ads = True", output);
    }

    [Fact]
    public void LocalNotifications_ScheduledAndCancelled()
    {
        string output = Run("push daily 7 3600 Come back;unpush daily 7");

        Assert.Contains("notification daily#7 in 3600 s: Come - back", output);
        Assert.Contains("notification daily#7 cancelled", output);
    }

    [Theory]
    [InlineData("", "exit dialog: confirmed\nexitCallback, msg = 1\n[Unity] Application.Quit\n")]
    [InlineData("YODO1_EXIT=cancel", "exit dialog: cancelled\nexitCallback, msg = 0\n[Yodo1] ShowInterstitial: shown")]
    public void BackKey_ShowsExitDialog_ConfirmQuitsCancelResumes(string environment, string expected)
    {
        // Confirming ends the process in Application.Quit, so the interstitial line is never
        // handled; cancelling lets it run.
        Assert.Contains(expected, Run("back;interstitial", environment));
    }

    [Fact]
    public void Splash_StartsOncePerProcess()
    {
        string output = Run("start;wait 2");

        Assert.Contains(GameContinues, output);
        Assert.Equal(1, Count(output, "OGSplash Animator.Rebind"));
    }
}
