// Stand-in for the phone's system side: the app's resources (R ids, strings, layouts, menus,
// manifest), the windows on screen, the UI thread's lock and what the system prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Stubs
{
    internal static class Host
    {
        internal static readonly object Ui = new object();
        internal static Assembly App;
        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly List<View> Popups = new List<View>();
        internal static readonly List<string> Opened = new List<string>();
        internal static readonly Dictionary<int, string> Notifications = new Dictionary<int, string>();
        internal static string LastToast;
        static Dictionary<int, string> names;
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

        internal static Activity Screen => Activities.LastOrDefault(a => !a.Finished);

        internal static void Print(string line)
        {
            lock (Console.Out) Console.WriteLine(line);
        }

        internal static void Start(Assembly app)
        {
            App = app;
            names = null;
            Activities.Clear(); Popups.Clear(); Opened.Clear(); Notifications.Clear();
            LastToast = null;
            Java.Util.Locale.Default = new Java.Util.Locale("en");
            Resources.App.UpdateConfiguration(new Configuration { Locale = Java.Util.Locale.Default }, null);
        }

        internal static Activity Launch(Type type)
        {
            lock (Ui)
            {
                var activity = (Activity)Activator.CreateInstance(type);
                Activities.Add(activity);
                activity.Create();
                Layout();
                return activity;
            }
        }

        /// <summary>A layout pass: pagers place their pages at their new sizes, then the global layout listeners run.</summary>
        internal static void Layout()
        {
            if (Screen?.Content == null) return;
            foreach (var pager in Screen.Content.Tree().OfType<Android.Support.V4.View.ViewPager>()) pager.Transform();
            Screen.TreeObserver.DispatchOnGlobalLayout();
        }

        internal static void Open(View root)
        {
            lock (Ui) { root.IsRoot = true; Popups.Add(root); }
        }

        // Resource ids: the name of an id from the app's Resource class, and back.
        static Dictionary<int, string> Names
        {
            get
            {
                if (names == null)
                {
                    names = new Dictionary<int, string>();
                    var resource = App.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
                    foreach (var kind in resource.GetNestedTypes())
                        foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
                            names[(int)f.GetValue(null)] = kind.Name + "/" + f.Name;
                }
                return names;
            }
        }

        internal static string Name(int id) =>
            Names.TryGetValue(id, out var n) ? n.Split('/')[1] : throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));

        internal static int Id(string kind, string name)
        {
            foreach (var e in Names)
                if (e.Value == kind + "/" + name) return e.Key;
            throw new Resources.NotFoundException(kind + "/" + name);
        }

        internal static Stream Resource(string path) =>
            App.GetManifestResourceStream(path) ?? throw new Resources.NotFoundException(path);

        internal static XElement Xml(string path)
        {
            using (var s = Resource(path)) return XElement.Load(s);
        }

        internal static string Drawable(int id)
        {
            var name = Name(id);
            if (!App.GetManifestResourceNames().Any(r => r.StartsWith("Resources/drawable/" + name + ".")))
                throw new Resources.NotFoundException("drawable/" + name);
            // Only the drawable's name is returned and no image is loaded, unlike Android, which
            // loads the drawable for the view.
            return name;
        }

        internal static string String(string name, string language)
        {
            foreach (var folder in new[] { "values-" + language, "values" })
            {
                if (!App.GetManifestResourceNames().Contains("Resources/" + folder + "/strings.xml")) continue;
                var s = Xml("Resources/" + folder + "/strings.xml").Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name);
                if (s != null) return s.Value;
            }
            throw new Resources.NotFoundException("string/" + name);
        }

        internal static XElement Manifest => Xml("Properties/AndroidManifest.xml");

        // A text attribute: "@string/name" is looked up, anything else is taken as it is.
        static string Text(XAttribute a, Android.Content.Context context) =>
            a == null ? null : a.Value.StartsWith("@string/") ? context.Resources.GetString(Id("String", a.Value.Substring(8))) : a.Value;

        internal static List<IMenuItem> Menu(int id, Android.Content.Context context) =>
            Xml("Resources/menu/" + Name(id) + ".xml").Elements("item")
                .Select(e => (IMenuItem)new MenuItem(Id("Id", e.Attribute(A + "id").Value.Split('/')[1]), Text(e.Attribute(A + "title"), context)))
                .ToList();

        static readonly Dictionary<string, Type> JavaNames = new Dictionary<string, Type>
        {
            ["android.support.v4.view.ViewPager"] = typeof(Android.Support.V4.View.ViewPager),
            ["android.support.v7.widget.RecyclerView"] = typeof(Android.Support.V7.Widget.RecyclerView),
            ["android.support.v7.widget.AppCompatRadioButton"] = typeof(Android.Support.V7.Widget.AppCompatRadioButton),
            ["android.support.design.widget.BottomNavigationView"] = typeof(Android.Support.Design.Widget.BottomNavigationView),
            ["com.google.android.gms.ads.AdView"] = typeof(Android.Gms.Ads.AdView),
            ["com.xw.repo.BubbleSeekBar"] = typeof(Com.XW.Repo.BubbleSeekBar),
            ["com.larswerkman.holocolorpicker.ColorPicker"] = typeof(LarsWerkman.HoloColorPicker.ColorPicker),
        };

        /// <summary>
        /// Only the leading digits count, so "48dp" or "48sp" gives 48 px, without the density
        /// scaling Android applies.
        /// </summary>
        static int Size(string value) =>
            value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : int.Parse(new string(value.TakeWhile(char.IsDigit).ToArray()));

        internal static View Inflate(int layout, Android.Content.Context context) =>
            Inflate(Xml("Resources/layout/" + Name(layout) + ".xml"), context);

        static View Inflate(XElement e, Android.Content.Context context)
        {
            var name = e.Name.LocalName;
            // Tags such as include or merge find no view type here and throw, whereas Android's
            // inflater handles them.
            var type = JavaNames.TryGetValue(name, out var t) ? t
                : typeof(Host).Assembly.GetType("Android.Widget." + name) ?? typeof(Host).Assembly.GetType("Android.Views." + name)
                ?? throw new InvalidOperationException("No view type for <" + name + ">");
            var view = (View)Activator.CreateInstance(type, context);
            var id = e.Attribute(A + "id");
            if (id != null) view.Id = Id("Id", id.Value.Split('/')[1]);
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(e.Attribute(A + "layout_width").Value), Size(e.Attribute(A + "layout_height").Value));
            var visibility = (string)e.Attribute(A + "visibility");
            if (visibility != null) view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (view is TextView text)
            {
                text.Text = Text(e.Attribute(A + "text"), context) ?? "";
                text.Hint = Text(e.Attribute(A + "hint"), context);
            }
            if (view is CompoundButton button) button.Checked = (string)e.Attribute(A + "checked") == "true";
            var menu = e.Attributes().FirstOrDefault(a => a.Name.LocalName == "menu");
            if (menu != null && view is Android.Support.Design.Widget.BottomNavigationView navigation)
                navigation.SetMenu(Menu(Id("Menu", menu.Value.Split('/')[1]), context));
            foreach (var child in e.Elements())
                ((ViewGroup)view).AddView(Inflate(child, context));
            return view;
        }
    }
}
