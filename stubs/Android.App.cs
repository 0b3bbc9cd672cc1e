// Stand-in for Xamarin.Android's Java.Lang, Java.Util, Android.OS, Android.Content, Android.App,
// Android.Net, Android.Util and Android.Preferences: contexts, activities and services, intents,
// resources, dialogs, notifications, toasts, the log and shared preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Stubs;

namespace Java.Lang { public class Object { } }

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public string Language { get; }
        /// <summary>
        /// Default starts as "en" whatever the host's locale is, unlike Android, where it follows
        /// the device's language.
        /// </summary>
        public static Locale Default { get; set; } = new Locale("en");
    }
}

namespace Android.OS { public class Bundle : Java.Lang.Object { } }

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object { }

    public static class Log
    {
        public static int Debug(string tag, string message)
        {
            Host.Print("D/" + tag + ": " + message);
            return 0;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Host.Manifest;
            // A package name that does not match throws InvalidOperationException here, where
            // Android throws PackageManager.NameNotFoundException; the flags argument is ignored.
            if ((string)manifest.Attribute("package") != packageName) throw new InvalidOperationException("NameNotFoundException: " + packageName);
            System.Xml.Linq.XNamespace a = "http://schemas.android.com/apk/res/android";
            return new PackageInfo { VersionCode = (int)manifest.Attribute(a + "versionCode") };
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    /// <summary>The app's one Resources: strings follow the language of its configuration.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        Configuration configuration = new Configuration { Locale = Java.Util.Locale.Default };

        /// <summary>
        /// The given configuration replaces the current one outright and the metrics argument is
        /// ignored.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) => configuration = config;

        public string GetString(int id) => Host.String(Host.Name(id), configuration.Locale.Language);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { Name = Host.Drawable(id) };

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public Context ApplicationContext => Android.App.Application.Context;
        public string PackageName => (string)Host.Manifest.Attribute("package");
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public Resources Resources => Resources.App;
        public string GetString(int id) => Resources.GetString(id);

        /// <summary>
        /// Any name other than the layout inflater throws ArgumentException here, while Android's
        /// GetSystemService returns null for an unknown service name.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? new LayoutInflater(this) : throw new ArgumentException("No service " + name);

        /// <summary>An activity class is launched; a view intent opens its link.</summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Component != null)
                Host.Launch(intent.Component);
            else
            {
                Host.Opened.Add(intent.Data.ToString());
                Host.Print("opens: " + intent.Data);
            }
        }
    }

    public class ContextWrapper : Context
    {
        /// <summary>
        /// BaseContext returns this object itself, unlike Android's ContextWrapper, which returns
        /// the context it wraps.
        /// </summary>
        public Context BaseContext => this;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = type; }
        public string Action { get; }
        internal Type Component { get; }
        internal Android.Net.Uri Data { get; private set; }
        internal ActivityFlags Flags { get; private set; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        internal string Opens => Component != null ? Component.Name : Data?.ToString();
    }

    public interface ISharedPreferences
    {
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    /// <summary>Preferences kept as key=value lines in a file under $ANDROID_DATA.</summary>
    internal class FilePreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, string> edits = new Dictionary<string, string>();

        internal FilePreferences(string name)
        {
            var data = Environment.GetEnvironmentVariable("ANDROID_DATA");
            if (string.IsNullOrEmpty(data)) data = Path.Combine(Path.GetTempPath(), "android-data");
            path = Path.Combine(data, "shared_prefs", name + ".txt");
        }

        Dictionary<string, string> Read() =>
            File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public int GetInt(string key, int defValue) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defValue;
        public string GetString(string key, string defValue) => Read().TryGetValue(key, out var v) ? v : defValue;
        /// <summary>
        /// Every Edit returns this same object, so pending edits are shared between callers;
        /// Android hands out a new editor each time.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutInt(string key, int value) { edits[key] = value.ToString(); return this; }
        public ISharedPreferencesEditor PutString(string key, string value) { edits[key] = value; return this; }

        /// <summary>
        /// Apply writes the file before returning, whereas Android's apply updates memory at once
        /// and writes to disk in the background.
        /// </summary>
        public void Apply()
        {
            lock (typeof(FilePreferences))
            {
                var all = Read();
                foreach (var e in edits) all[e.Key] = e.Value;
                edits.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllLines(path, all.Select(e => e.Key + "=" + e.Value));
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => new FilePreferences(context.PackageName + "_preferences");
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
    }

    public class Service : ContextWrapper { }

    public class Activity : ContextWrapper
    {
        internal readonly ViewTreeObserver TreeObserver = new ViewTreeObserver();
        internal View Content;
        internal bool Finished;

        internal void Create()
        {
            // OnStart is skipped, and OnCreate always gets a null bundle.
            OnCreate(null);
            OnResume();
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnDestroy() { }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public void SetContentView(int layoutResID)
        {
            Content = LayoutInflater.Inflate(layoutResID, null);
            Content.IsRoot = true;
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            // The action runs at once on the calling thread under the Host.Ui lock, while Android
            // posts it to the UI thread unless the caller is already there.
            lock (Host.Ui) action();
        }

        public void Finish()
        {
            lock (Host.Ui)
            {
                Finished = true;
                Host.Popups.RemoveAll(p => p.Context == this);
            }
            // OnDestroy runs synchronously inside Finish, with no OnPause or OnStop, whereas
            // Android runs the teardown callbacks later.
            OnDestroy();
        }
    }

    public class DialogClickEventArgs : EventArgs { }

    public class AlertDialog : Java.Lang.Object
    {
        public class Builder : IDisposable
        {
            readonly Context context;
            string title = "", message = "";
            View view;
            readonly List<(string text, EventHandler<DialogClickEventArgs> handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { Host.Name(themeResId); }
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((text, handler)); return this; }
            /// <summary>
            /// Negative and positive buttons appear in the order they were added, not in Android's
            /// fixed places.
            /// </summary>
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((text, handler)); return this; }

            /// <summary>Opens the dialog on top; a click on a button runs its handler and closes it.</summary>
            public AlertDialog Show()
            {
                var root = new LinearLayout(context);
                root.AddView(new TextView(context) { Text = title });
                if (message != "") root.AddView(new TextView(context) { Text = message });
                if (view != null) root.AddView(view);
                foreach (var (text, handler) in buttons)
                {
                    var button = new Button(context) { Text = text };
                    button.Click += (s, e) =>
                    {
                        Host.Popups.Remove(root);
                        handler(s, new DialogClickEventArgs());
                    };
                    root.AddView(button);
                }
                Host.Print("dialog: " + title + " | " + message + " | " + string.Join(", ", buttons.Select(b => b.text)));
                Host.Open(root);
                return new AlertDialog();
            }

            public void Dispose() { }
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000 }

    public class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;
        /// <summary>
        /// requestCode and flags are ignored.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2 }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;

        public class Builder
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder SetSmallIcon(int icon) { Host.Drawable(icon); return this; }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            /// <summary>
            /// Auto-cancel, defaults and sound are accepted and dropped, so they have no effect
            /// here, unlike Android.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetDefaults(NotificationDefaults defaults) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Notification Build() => n;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static NotificationManager FromContext(Context context) => new NotificationManager();

        /// <summary>Keeps the notification by id, so a later one with the same id replaces it.</summary>
        public void Notify(int id, Notification notification)
        {
            var line = notification.Title + " | " + notification.Text + " | " + notification.ContentIntent?.Intent.Opens;
            lock (Host.Ui) Host.Notifications[id] = line;
            Host.Print("notification " + id + ": " + line);
        }
    }
}
