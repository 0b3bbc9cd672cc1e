// Stand-in for the phone itself: launches the app and passes on a user's taps, typing, slides,
// touches, push messages and token refreshes; reads back the screen. Used by the example and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;
using Com.XW.Repo;

[assembly: InternalsVisibleTo("Tests")]

namespace Stubs
{
    public class Device
    {
        readonly Assembly app;

        Device(Assembly app) { this.app = app; }

        /// <summary>Starts the app: its [Activity(MainLauncher = true)] class.</summary>
        public static Device Launch(Assembly app)
        {
            Host.Start(app);
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Host.Launch(launcher);
            return new Device(app);
        }

        public Activity Activity => Host.Screen;
        public string LastToast => Host.LastToast;
        public IReadOnlyList<string> Opened => Host.Opened;
        public IReadOnlyDictionary<int, string> Notifications => Host.Notifications;

        /// <summary>The open dialog's title, message and buttons, or null.</summary>
        public string Dialog
        {
            get
            {
                lock (Host.Ui)
                {
                    var dialog = Host.Popups.LastOrDefault();
                    return dialog == null ? null : string.Join(" | ", dialog.Tree().OfType<TextView>().Select(t => t.Text));
                }
            }
        }

        View Top => Host.Popups.LastOrDefault() ?? Host.Screen.Content;

        static string Name(View v)
        {
            try { return v.Id == 0 ? null : Host.Name(v.Id); }
            catch (Android.Content.Res.Resources.NotFoundException) { return null; }
        }

        static IEnumerable<View> Visible(View v) =>
            v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { v }.Concat(v.Shown.SelectMany(Visible));

        /// <summary>The nth visible view of the top window whose id name or text is what.</summary>
        public T Find<T>(string what, int n = 1) where T : View
        {
            lock (Host.Ui)
                return Visible(Top).OfType<T>().Where(v => Name(v) == what || (v as TextView)?.Text == what).Skip(n - 1).FirstOrDefault()
                    ?? throw new InvalidOperationException("Nothing on screen is " + what + (n > 1 ? " #" + n : ""));
        }

        void Input(Action action)
        {
            lock (Host.Ui)
            {
                action();
                Host.Layout();
            }
        }

        public void Click(string what, int n = 1) => Input(() => Find<View>(what, n).PerformClick());
        public void Type(string name, string text) => Input(() => Find<EditText>(name).Text = text);

        /// <summary>Drags the slider's thumb to the place of value.</summary>
        public void Slide(string name, float value, int n = 1)
        {
            var bar = Find<BubbleSeekBar>(name, n);
            Func<float, float> x = p => (p - bar.Min) / (bar.Max - bar.Min) * bar.Width;
            var y = bar.Height / 2f;
            Touch(bar, x(bar.Progress), y, x(value), y);
        }

        /// <summary>Down at the first point, Move through the rest, Up at the last.</summary>
        public void Touch(string name, params float[] xy) => Touch(Find<View>(name), xy);

        void Touch(View view, params float[] xy) => Input(() =>
        {
            var last = xy.Length - 2;
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, xy[0], xy[1]));
            for (int i = 2; i <= last; i += 2) view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, xy[i], xy[i + 1]));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, xy[last], xy[last + 1]));
        });

        T Service<T>() => (T)Activator.CreateInstance(app.GetTypes().First(t => typeof(T).IsAssignableFrom(t) && t != typeof(T)));

        /// <summary>A data message from the topic the app subscribed to.</summary>
        public void Push(IDictionary<string, string> data)
        {
            var topic = Firebase.Messaging.FirebaseMessaging.Instance.Topics.FirstOrDefault();
            Service<Firebase.Messaging.FirebaseMessagingService>().OnMessageReceived(new Firebase.Messaging.RemoteMessage("/topics/" + topic, data));
        }

        public void RefreshToken() => Service<Firebase.Iid.FirebaseInstanceIdService>().OnTokenRefresh();

        /// <summary>One line per visible view, indented by depth, of the activity and the windows on it.</summary>
        public string Screen()
        {
            var s = new StringBuilder();
            void Line(View v, int depth)
            {
                if (v.Visibility != ViewStates.Visible) return;
                s.Append(new string(' ', 2 * depth)).Append(v.GetType().Name);
                if (Name(v) != null) s.Append(" #").Append(Name(v));
                var text = v is BubbleSeekBar bar ? bar.BubbleText : (v as TextView)?.Text;
                if (!string.IsNullOrEmpty(text)) s.Append(" \"").Append(text).Append('"');
                if ((v as CompoundButton)?.Checked == true) s.Append(" checked");
                if (v is BubbleSeekBar b) s.Append(" progress=").Append(b.Progress);
                if (v is ImageView image && image.Image != null) s.Append(" image=").Append(image.Image);
                foreach (var (path, _) in v.Drawing?.Paths ?? new List<(Android.Graphics.Path, Android.Graphics.Paint)>())
                    s.Append(string.Format(CultureInfo.InvariantCulture, " path {0} points y {1:0.#}..{2:0.#}", path.Points.Count, path.Points.Min(p => p.Y), path.Points.Max(p => p.Y)));
                s.AppendLine();
                foreach (var c in v.Shown) Line(c, depth + 1);
            }
            lock (Host.Ui)
                foreach (var root in new[] { Host.Screen.Content }.Concat(Host.Popups)) Line(root, 0);
            return s.ToString();
        }
    }
}
