// Stand-in for the Yodo1 SDK (namespace Yodo1Unity): sign-in, real-name check and play time,
// analytics, notifications and native dialogs. Not the SDK's code: each call src/ makes prints
// what the SDK would do and answers at once from the environment variables that README.md lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Yodo1Unity
{
    internal static class Yodo1Stub
    {
        public const int LimitAge = 13;
        public const string TermsUrl = "https://sdk.example/terms.html";
        public const string PrivacyUrl = "https://sdk.example/privacy.html";

        public static int Age
        {
            get { return int.TryParse(Env("YODO1_AGE"), out int age) ? age : 18; }
        }

        public static string Env(string name)
        {
            return Environment.GetEnvironmentVariable(name);
        }

        public static void Say(string what)
        {
            Console.WriteLine("[Yodo1] " + what);
        }

        public static string Show(Dictionary<string, string> properties)
        {
            return properties == null ? "null" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Yodo1U3dConstants
    {
        public enum GameType { OFFLINE }
        public enum PayType { }
        public enum AccountEvent { Success, Fail }
        public enum LoginType { Channel, Device }
        public enum ImpubicProtectEvent { ERROR_TIME_OVER_UPPER_LIMIT = 1, ERROR_TIME_OVER_NOGAMES_HOURS, ERROR_TIME_OVER_GUEST }
    }

    public class Yodo1U3dInitConfig
    {
        public Yodo1U3dConstants.GameType GameType { get; set; }
        public string AppKey { get; set; }
        public string RegionCode { get; set; }
    }

    public class Yodo1U3dUser
    {
        public string UserId { get; set; }
        public string PlayerId { get; set; }

        public string toJson()
        {
            return JsonSerializer.Serialize(this);
        }
    }

    public class Yodo1U3dProductData
    {
    }

    public static class Yodo1U3dUtils
    {
        public static string GetPublishChannelCode()
        {
            return Yodo1Stub.Env("YODO1_CHANNEL") ?? string.Empty;
        }

        public static string getDeviceId()
        {
            return "device-" + Environment.MachineName.ToLowerInvariant();
        }

        public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, string neutralButton, MonoBehaviour owner, Action<string> callback)
        {
            Yodo1Stub.Say("alert " + title + ": " + message + " [" + positiveButton + "] pressed");
            callback?.Invoke(positiveButton);
        }

        public static void exit(MonoBehaviour owner, Action<string> callback)
        {
            bool cancel = Yodo1Stub.Env("YODO1_EXIT") == "cancel";
            Yodo1Stub.Say("exit dialog: " + (cancel ? "cancelled" : "confirmed"));
            callback("{\"code\":" + (cancel ? 0 : 1) + "}");
        }

        public static void openWebPage(string url, Dictionary<string, string> properties)
        {
            Yodo1Stub.Say("openWebPage " + url);
        }

        public static string StringParams(string key, string defaultValue)
        {
            return Yodo1Stub.Env("YODO1_PARAM_" + key) ?? defaultValue;
        }

        public static bool BoolParams(string key, bool defaultValue)
        {
            return bool.TryParse(Yodo1Stub.Env("YODO1_PARAM_" + key), out bool value) ? value : defaultValue;
        }
    }

    public static class Yodo1U3dUtilsForAndroid
    {
        public static string getTermsLink()
        {
            return Yodo1Stub.TermsUrl;
        }

        public static string getPolicyLink()
        {
            return Yodo1Stub.PrivacyUrl;
        }
    }

    public static class Yodo1U3dSDK
    {
        public static void ShowUserPrivateInfoUI(string appKey, Action<bool, bool, int> callback)
        {
            int age = Yodo1Stub.Age;
            Yodo1Stub.Say("privacy dialog for " + appKey + ": consent, age " + age);
            callback(true, age < Yodo1Stub.LimitAge, age);
        }

        public static void InitWithConfig(Yodo1U3dInitConfig config)
        {
            Yodo1Stub.Say("InitWithConfig " + config.GameType + ", app key " + config.AppKey + ", region " + config.RegionCode);
        }

        public static void SetTagForUnderAgeOfConsent(bool isBelowConsentAge)
        {
            Yodo1Stub.Say("SDK SetTagForUnderAgeOfConsent(" + isBelowConsentAge + ")");
        }

        public static void QueryUserAgreementAndPrivacyInfo(Action<bool, int, string, string> callback)
        {
            Yodo1Stub.Say("QueryUserAgreementAndPrivacyInfo");
            callback(false, Yodo1Stub.LimitAge, Yodo1Stub.TermsUrl, Yodo1Stub.PrivacyUrl);
        }
    }

    public static class Yodo1U3dAccount
    {
        private static Action<Yodo1U3dConstants.AccountEvent, Yodo1U3dUser> loginDelegate;
        private static Action<Yodo1U3dConstants.AccountEvent> logoutDelegate;

        public static void SetLoginDelegate(Action<Yodo1U3dConstants.AccountEvent, Yodo1U3dUser> callback)
        {
            Yodo1Stub.Say("SetLoginDelegate");
            loginDelegate = callback;
        }

        public static void SetLogoutDelegate(Action<Yodo1U3dConstants.AccountEvent> callback)
        {
            Yodo1Stub.Say("SetLogoutDelegate");
            logoutDelegate = callback;
        }

        public static void Login(Yodo1U3dConstants.LoginType loginType)
        {
            Yodo1Stub.Say("Login " + loginType);
            if (Yodo1Stub.Env("YODO1_LOGIN") == "fail")
            {
                loginDelegate(Yodo1U3dConstants.AccountEvent.Fail, null);
                return;
            }
            string deviceId = Yodo1U3dUtils.getDeviceId();
            Yodo1U3dUser user = new Yodo1U3dUser { UserId = loginType.ToString().ToLowerInvariant() + "-" + deviceId, PlayerId = deviceId };
            loginDelegate(Yodo1U3dConstants.AccountEvent.Success, user);
        }

        /// <summary>
        /// The channel's account menu logs the player out (called by the example only).
        /// </summary>
        public static void Logout()
        {
            Yodo1Stub.Say("Logout");
            logoutDelegate(Yodo1U3dConstants.AccountEvent.Success);
        }

        public static void SubmitUser(Yodo1U3dUser user)
        {
            Yodo1Stub.Say("SubmitUser " + user.toJson());
        }
    }

    public static class Yodo1U3dAnalytics
    {
        public static void customEvent(string eventName, Dictionary<string, string> properties)
        {
            Yodo1Stub.Say("customEvent " + eventName + ": " + Yodo1Stub.Show(properties));
        }

        public static void customEventSwrve(string eventName, Dictionary<string, string> properties)
        {
            Yodo1Stub.Say("customEventSwrve " + eventName + ": " + Yodo1Stub.Show(properties));
        }

        public static void UserUpdateSwrve(Dictionary<string, string> properties)
        {
            Yodo1Stub.Say("UserUpdateSwrve " + Yodo1Stub.Show(properties));
        }

        public static void customEventAppsflyer(string eventName, Dictionary<string, string> properties)
        {
            Yodo1Stub.Say("customEventAppsflyer " + eventName + ": " + Yodo1Stub.Show(properties));
        }
    }

    public static class Yodo1LocalPushNotification
    {
        public static void PushNotification(string notificationKey, int notificationId, long alertTime, string title, string message)
        {
            Yodo1Stub.Say("notification " + notificationKey + "#" + notificationId + " in " + alertTime + " s: " + title + " - " + message);
        }

        public static void CancelNotification(string notificationKey, int notificationId)
        {
            Yodo1Stub.Say("notification " + notificationKey + "#" + notificationId + " cancelled");
        }
    }

    public static class Yodo1U3dImpubicProtect
    {
        public enum Indentify { Unverified, Verified }
        public enum VerifiedStatus { None, ResumeGame, ForceExitGame }

        private static int playerAge;

        public static void IndentifyUser(string userId, Action<int, Indentify, VerifiedStatus, int> callback)
        {
            string verify = Yodo1Stub.Env("YODO1_VERIFY");
            int age = Yodo1Stub.Age;
            Yodo1Stub.Say("IndentifyUser " + userId + ": " + (verify ?? "passed") + ", age " + age);
            if (verify == "exit")
            {
                callback(0, Indentify.Unverified, VerifiedStatus.ForceExitGame, age);
            }
            else if (verify == "resume")
            {
                callback(0, Indentify.Unverified, VerifiedStatus.ResumeGame, age);
            }
            else
            {
                callback(1, Indentify.Verified, VerifiedStatus.None, age);
            }
        }

        public static void CreateImpubicProtectSystem(int age, Action<int, string> callback)
        {
            Yodo1Stub.Say("CreateImpubicProtectSystem, age " + age);
            playerAge = age;
            callback(1, "created");
        }

        public static void QueryPlayerRemainingTime(Action<int, string, double> callback)
        {
            if (playerAge < 18)
            {
                callback(1, "minor", PlaytimeKeeper.Allowed);
            }
            else
            {
                callback(1, "adult, no limit", -1);
            }
        }

        public static void StartPlaytimeKeeper(Action<long, long> consumeCallback, Action<int, string, long> overCallback, Action<int, string> errorCallback)
        {
            Yodo1Stub.Say("StartPlaytimeKeeper");
            if (playerAge < 18)
            {
                PlaytimeKeeper keeper = new GameObject("Yodo1PlaytimeKeeper").AddComponent<PlaytimeKeeper>();
                keeper.allowed = PlaytimeKeeper.Allowed;
                keeper.consumeCallback = consumeCallback;
                keeper.overCallback = overCallback;
                keeper.InvokeRepeating("Tick", PlaytimeKeeper.Period, PlaytimeKeeper.Period);
            }
        }
    }

    /// <summary>
    /// Counts a minor's play time on game time and reports it each minute.
    /// </summary>
    internal class PlaytimeKeeper : MonoBehaviour
    {
        public const int Period = 60;

        internal long allowed;
        internal long played;
        internal Action<long, long> consumeCallback;
        internal Action<int, string, long> overCallback;

        public static long Allowed
        {
            get { return long.TryParse(Yodo1Stub.Env("YODO1_PLAYTIME"), out long seconds) ? seconds : 5400; }
        }

        private void Tick()
        {
            played += Period;
            if (played < allowed)
            {
                consumeCallback(played, allowed - played);
                return;
            }
            CancelInvoke("Tick");
            overCallback((int)Yodo1U3dConstants.ImpubicProtectEvent.ERROR_TIME_OVER_UPPER_LIMIT, "play time over", played);
        }
    }
}
