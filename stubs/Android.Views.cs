// Stand-in for Xamarin.Android's Android.Views and Android.Widget: the view tree with its sizes,
// clicks and touches, the layout inflater, menus, radio groups, popup menus and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Stubs;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;
        internal MotionEvent(MotionEventActions action, float x, float y) { Action = action; this.x = x; this.y = y; }
        public MotionEventActions Action { get; }
        public float GetX() => x;
        public float GetY() => y;
    }

    public interface IMenuItem { int ItemId { get; } }

    internal class MenuItem : IMenuItem
    {
        internal MenuItem(int id, string title) { ItemId = id; Title = title; }
        public int ItemId { get; }
        internal string Title { get; }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Add(listener);
        internal void DispatchOnGlobalLayout() { foreach (var l in listeners.ToArray()) l.OnGlobalLayout(); }
        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Host.Inflate(resource, context);
            if (attachToRoot) root.AddView(view);
            // When attachToRoot is true this still returns the inflated view, whereas Android's
            // Inflate returns root in that case.
            return view;
        }
    }

    public class View : Java.Lang.Object
    {
        IOnTouchListener touchListener;
        internal bool IsRoot;
        internal Canvas Drawing;

        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewStates Visibility { get; set; }
        public float TranslationX { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Alpha { get; set; } = 1;
        public event EventHandler Click;
        public event EventHandler LongClick;

        /// <summary>The screen is 480x800; match_parent takes the parent's size, wrap_content its width and 48 px.</summary>
        public int Width => Size(true);
        public int Height => Size(false);

        int Size(bool width)
        {
            var size = LayoutParameters == null ? ViewGroup.LayoutParams.MatchParent : width ? LayoutParameters.Width : LayoutParameters.Height;
            if (size >= 0) return size;
            if (IsRoot) return width ? 480 : 800;
            if (Parent == null) return 0;
            return width ? Parent.Width : size == ViewGroup.LayoutParams.MatchParent ? Parent.Height : 48;
        }

        /// <summary>The observer of the window being shown, which the view is drawn in.</summary>
        public ViewTreeObserver ViewTreeObserver => Host.Screen.TreeObserver;

        public T FindViewById<T>(int id) where T : View => Tree().FirstOrDefault(v => v.Id == id) as T;

        internal IEnumerable<View> Tree() => new[] { this }.Concat(Children.SelectMany(c => c.Tree()));
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();
        internal virtual IEnumerable<View> Shown => Children;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

        public virtual bool DispatchTouchEvent(MotionEvent e) =>
            touchListener != null && touchListener.OnTouch(this, e) || OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>Redraws the view: what OnDraw draws is kept for the screen.</summary>
        public void Invalidate()
        {
            // Draws at once into a new canvas, while Android's Invalidate only schedules OnDraw
            // for a later frame.
            var canvas = new Canvas();
            Draw(canvas);
            Drawing = canvas;
        }

        public void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }

        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Views = new List<View>();
        View touchTarget;

        public ViewGroup(Context context) : base(context) { }
        internal override IEnumerable<View> Children => Views;

        public virtual void AddView(View child)
        {
            // A child that already has a parent is added again without complaint, where Android
            // throws IllegalStateException.
            Views.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            Views.Remove(child);
            child.Parent = null;
        }

        public View GetChildAt(int index) => Views[index];

        /// <summary>Children lie at the group's origin; a Down goes to the topmost one under the point, and the rest of the gesture follows it.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
                touchTarget = Shown.LastOrDefault(c => c.Visibility == ViewStates.Visible && e.GetX() >= 0 && e.GetY() >= 0 && e.GetX() < c.Width && e.GetY() < c.Height);
            if (touchTarget != null && touchTarget.DispatchTouchEvent(e)) return true;
            return base.DispatchTouchEvent(e);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
        public string Hint { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        internal string Image;
        public void SetImageResource(int resId) => Image = Host.Drawable(resId);
    }

    public class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && Parent is RadioGroup group) group.Check(this);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public override bool PerformClick()
        {
            Checked = true;
            return base.PerformClick();
        }
    }

    /// <summary>Keeps one radio button checked: checking one unchecks the others.</summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }

        internal void Check(CompoundButton button)
        {
            foreach (var other in Views.OfType<CompoundButton>().Where(b => b != button)) other.Checked = false;
        }

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is CompoundButton button && button.Checked) Check(button);
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string text;
        /// <summary>
        /// The duration is ignored, and this overload ignores the context too.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);

        public void Show()
        {
            // Nothing is put on screen as Android does; the text is only recorded for LastToast
            // and printed.
            Host.LastToast = text;
            Host.Print("toast: " + text);
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        readonly Context context;
        List<IMenuItem> items = new List<IMenuItem>();
        /// <summary>
        /// The anchor is ignored: Show opens the menu as a window of its own rather than beside the
        /// anchor view.
        /// </summary>
        public PopupMenu(Context context, View anchor) { this.context = context; }
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        /// <summary>
        /// Each call replaces the items, whereas Android's Inflate adds them to the popup's menu.
        /// </summary>
        public void Inflate(int menuRes) => items = Host.Menu(menuRes, context);

        /// <summary>Opens the menu on top; a click on an item raises MenuItemClick and closes it.</summary>
        public void Show()
        {
            var root = new LinearLayout(context);
            foreach (MenuItem item in items)
            {
                var row = new TextView(context) { Id = item.ItemId, Text = item.Title };
                row.Click += (s, e) =>
                {
                    Host.Popups.Remove(root);
                    MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item));
                };
                root.AddView(row);
            }
            Host.Print("menu: " + string.Join(", ", items.Cast<MenuItem>().Select(i => i.Title)));
            Host.Open(root);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item) { Item = item; }
            public IMenuItem Item { get; }
        }
    }
}
