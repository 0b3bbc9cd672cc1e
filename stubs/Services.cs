// Stand-ins for the outside services and widgets: Firebase (messaging, instance id, analytics),
// Google Mobile Ads, App Center, the BubbleSeekBar and HoloColorPicker widgets, and the AuditApp
// rating prompt (a small working replacement).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Stubs;

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();
        internal readonly HashSet<string> Topics = new HashSet<string>();
        public void SubscribeToTopic(string topic) { lock (Topics) Topics.Add(topic); }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(string from, IDictionary<string, string> data) { From = from; Data = data; }
        public string From { get; }
        public IDictionary<string, string> Data { get; }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        /// <summary>
        /// Gives a random GUID made on first read and kept for the process, where Firebase issues
        /// the token from its servers and can change it on a refresh.
        /// </summary>
        readonly Lazy<string> token = new Lazy<string>(() => Guid.NewGuid().ToString());
        public string Token => token.Value;
    }

    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        public static FirebaseAnalytics GetInstance(Context context) => instance;
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static string Secret;
        internal static Type[] Services;
        /// <summary>
        /// Only records the secret and the service types, where the App Center SDK starts those
        /// services.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) { Secret = appSecret; Services = services; }
    }
}

namespace Microsoft.AppCenter.Crashes { public class Crashes { } }

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        internal static string AppId;
        public static void Initialize(Context context, string applicationCode) => AppId = applicationCode;
    }

    public class AdRequest : Java.Lang.Object
    {
        internal readonly List<string> Keywords = new List<string>(), TestDevices = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public AdRequest Build() => request;
        }
    }

    public abstract class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded() { }
        public virtual void OnAdFailedToLoad(int errorCode) { }
        public virtual void OnAdClosed() { }
    }

    /// <summary>A banner: a load reports OnAdLoaded at once, or the next error code a test queued in Failures.</summary>
    public class AdView : Android.Views.View
    {
        public static readonly Queue<int> Failures = new Queue<int>();
        public AdView(Context context) : base(context) { }
        public AdListener AdListener { get; set; }
        public int Loads { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Loads++;
            // Reports the result inside the call, where the Google Mobile Ads SDK loads over the
            // network and calls the listener later; each queued code fails one load, so a test
            // chooses how many loads fail.
            if (Failures.Count > 0) AdListener?.OnAdFailedToLoad(Failures.Dequeue());
            else AdListener?.OnAdLoaded();
        }
    }

    public class InterstitialAd : Java.Lang.Object
    {
        public InterstitialAd(Context context) { }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            // Counts as loaded at once and never fails, unlike the SDK, which loads asynchronously
            // and may report a failure.
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        public void Show()
        {
            if (!IsLoaded) return;
            IsLoaded = false;
            // Prints a line and closes at once instead of showing a full-screen ad, so tests count
            // shows in the output.
            Host.Print("ad: interstitial shown");
            AdListener?.OnAdClosed();
        }
    }
}

namespace Com.XW.Repo
{
    /// <summary>A slider from Min (left edge) to Max (right edge); a drag sets the progress.</summary>
    public class BubbleSeekBar : View
    {
        float progress;
        public BubbleSeekBar(Context context) : base(context) { }
        public float Min { get; set; }
        public float Max { get; set; } = 100;
        public int Progress => (int)Math.Round(progress);
        internal string BubbleText;
        internal int BubbleColor, SecondTrackColor;
        public event EventHandler ProgressChanged;

        public void InitConfigByPriority() => progress = Math.Max(Min, Math.Min(Max, progress));

        public void SetProgress(float value)
        {
            progress = Math.Max(Min, Math.Min(Max, value));
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetBubbleText(string text) => BubbleText = text;
        public void SetBubbleColor(int color) => BubbleColor = color;
        public void SetSecondTrackColor(int color) => SecondTrackColor = color;

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Move) SetProgress(Min + (Max - Min) * e.GetX() / Width);
            return true;
        }
    }
}

namespace LarsWerkman.HoloColorPicker
{
    /// <summary>A colour wheel: a touch picks the hue at its angle around the centre, at full saturation and value.</summary>
    public class ColorPicker : View
    {
        public ColorPicker(Context context) : base(context) { }
        public int OldCenterColor { get; set; }
        public int Color { get; set; } = unchecked((int)0xFFFF0000);

        public override bool OnTouchEvent(MotionEvent e)
        {
            var hue = (Math.Atan2(Height / 2f - e.GetY(), e.GetX() - Width / 2f) * 180 / Math.PI + 360) % 360;
            Func<double, int> channel = n =>
            {
                var k = (n + hue / 60) % 6;
                return (int)Math.Round(255 * (1 - Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1))));
            };
            Color = unchecked((int)0xFF000000) | channel(5) << 16 | channel(3) << 8 | channel(1);
            return true;
        }
    }
}

namespace AuditApp.Android
{
    /// <summary>Counts the app's uses; once there are enough and enough time has passed since the
    /// first, asks the user to rate the app.</summary>
    public class AndroidPlaystoreAudit
    {
        public static AndroidPlaystoreAudit Instance { get; } = new AndroidPlaystoreAudit();
        public int UsesUntilPrompt { get; set; }
        public TimeSpan TimeUntilPrompt { get; set; }

        public void Run(global::Android.App.Activity activity)
        {
            var prefs = global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(activity);
            if (prefs.GetString("audit_done", "") == "true") return;
            var uses = prefs.GetInt("audit_uses", 0) + 1;
            var first = prefs.GetString("audit_first", "");
            if (first == "") first = DateTime.UtcNow.Ticks.ToString();
            prefs.Edit().PutInt("audit_uses", uses).PutString("audit_first", first).Apply();
            if (uses < UsesUntilPrompt || DateTime.UtcNow - new DateTime(long.Parse(first)) < TimeUntilPrompt) return;
            new global::Android.App.AlertDialog.Builder(activity)
                .SetTitle("Rate this app")
                .SetMessage("If you enjoy using this app, please take a moment to rate it.")
                .SetPositiveButton("Rate", (s, e) =>
                {
                    prefs.Edit().PutString("audit_done", "true").Apply();
                    var intent = new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse("market://details?id=" + activity.PackageName));
                    activity.StartActivity(intent);
                })
                .SetNegativeButton("Later", (s, e) => prefs.Edit().PutInt("audit_uses", 0).Apply())
                .Show();
        }
    }
}
