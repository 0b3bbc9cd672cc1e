// Stand-in for the Xamarin.Android.Support libraries (v4 fragments and ViewPager, v7 AppCompat and
// RecyclerView, design BottomNavigationView).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        public FragmentManager SupportFragmentManager => new FragmentManager(this);
        internal readonly List<Fragment> Fragments = new List<Fragment>();

        protected override void OnDestroy()
        {
            foreach (var fragment in Fragments) fragment.OnDestroy();
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public Android.Views.View View { get; internal set; }
        public virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        public virtual void OnDestroy() { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) => null;
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public LayoutInflater LayoutInflater => Activity.LayoutInflater;
        public string GetString(int resId) => Activity.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    /// <summary>Commit runs at once: Add creates the fragment's view in the container, Hide and Show set its visibility.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Action> ops = new List<Action>();
        internal FragmentTransaction(FragmentActivity activity) { this.activity = activity; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() =>
            {
                var container = activity.FindViewById<ViewGroup>(containerViewId);
                fragment.Activity = activity;
                activity.Fragments.Add(fragment);
                fragment.OnCreate(null);
                // Only OnCreate and OnCreateView run; OnAttach, OnActivityCreated, OnStart and
                // OnResume are never called.
                fragment.View = fragment.OnCreateView(activity.LayoutInflater, container, null);
                container.AddView(fragment.View);
            });
            return this;
        }

        public FragmentTransaction Hide(Fragment fragment) { ops.Add(() => fragment.View.Visibility = ViewStates.Gone); return this; }
        public FragmentTransaction Show(Fragment fragment) { ops.Add(() => fragment.View.Visibility = ViewStates.Visible); return this; }

        public int Commit()
        {
            foreach (var op in ops) op();
            ops.Clear();
            return 0;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity { }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal ViewPager Pager;
        public abstract int Count { get; }
        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);
        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue);
        public void NotifyDataSetChanged() => Pager?.Populate();
    }

    /// <summary>Holds one page per adapter item and shows the current one; a drag over half its width turns a page.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();
        int current;
        float downX;
        IPageTransformer transformer;
        IOnPageChangeListener listener;

        public ViewPager(Context context) : base(context) { }
        /// <summary>
        /// The limit is stored but unused: Populate keeps a page for every adapter item, where
        /// Android keeps only the pages within the limit.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter Adapter
        {
            get => adapter;
            set { adapter = value; adapter.Pager = this; Populate(); }
        }

        internal void Populate()
        {
            while (items.Count > adapter.Count)
            {
                adapter.DestroyItem(this, items.Count - 1, items.Last());
                items.RemoveAt(items.Count - 1);
            }
            while (items.Count < adapter.Count) items.Add(adapter.InstantiateItem(this, items.Count));
            Transform();
        }

        Android.Views.View Page(int position) => Views.First(v => adapter.IsViewFromObject(v, items[position]));
        internal override IEnumerable<Android.Views.View> Shown => items.Count == 0 ? Enumerable.Empty<Android.Views.View>() : new[] { Page(current) };

        internal void Transform()
        {
            for (int i = 0; i < items.Count; i++) transformer?.TransformPage(Page(i), i - current);
        }

        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            item = Math.Max(0, Math.Min(item, items.Count - 1));
            if (item == current) return;
            current = item;
            Transform();
            // Only OnPageSelected is reported; OnPageScrolled and OnPageScrollStateChanged are
            // never called.
            listener?.OnPageSelected(item);
        }

        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) { this.transformer = transformer; Transform(); }
        public void SetOnPageChangeListener(IOnPageChangeListener listener) => this.listener = listener;

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) downX = e.GetX();
            if (e.Action == MotionEventActions.Up && Math.Abs(e.GetX() - downX) > Width / 2f)
                SetCurrentItem(current + (e.GetX() < downX ? 1 : -1), true);
            return true;
        }

        public interface IPageTransformer { void TransformPage(Android.Views.View page, float position); }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class AppCompatRadioButton : RadioButton
    {
        public AppCompatRadioButton(Context context) : base(context) { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;
        /// <summary>
        /// The orientation is ignored.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation) { }
        internal Android.Graphics.Drawables.Drawable Drawable;
        public void SetDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
    }

    /// <summary>One row per adapter item, made by OnCreateViewHolder and filled by OnBindViewHolder.</summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        internal readonly List<ItemDecoration> Decorations = new List<ItemDecoration>();
        internal LayoutManager Layout;
        internal int ScrolledTo;

        public RecyclerView(Context context) : base(context) { }
        public Adapter GetAdapter() => adapter;
        public void SetLayoutManager(LayoutManager layout) => Layout = layout;
        public void AddItemDecoration(ItemDecoration decor) => Decorations.Add(decor);
        public void ScrollToPosition(int position) => ScrolledTo = position;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            adapter.Recycler = this;
            foreach (var h in holders) RemoveView(h.ItemView);
            holders.Clear();
            Changed();
        }

        void Bind(int position)
        {
            holders[position].AdapterPosition = position;
            adapter.OnBindViewHolder(holders[position], position);
        }

        internal void Changed()
        {
            while (holders.Count > adapter.ItemCount) Removed(holders.Count - 1);
            while (holders.Count < adapter.ItemCount)
            {
                // Every holder is created with viewType 0, and one is made for each item with no
                // reuse, unlike Android, which asks the adapter's GetItemViewType and recycles
                // rows.
                var holder = adapter.OnCreateViewHolder(this, 0);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
            for (int i = 0; i < holders.Count; i++) Bind(i);
        }

        internal void Removed(int position)
        {
            RemoveView(holders[position].ItemView);
            holders.RemoveAt(position);
            for (int i = position; i < holders.Count; i++) holders[i].AdapterPosition = i;
        }

        internal void RangeChanged(int start, int count)
        {
            for (int i = start; i < Math.Min(start + count, holders.Count); i++) Bind(i);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Recycler;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public void NotifyDataSetChanged() => Recycler?.Changed();
            public void NotifyItemRemoved(int position) => Recycler?.Removed(position);
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Recycler?.RangeChanged(positionStart, itemCount);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
            public Android.Views.View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
        public abstract class ItemDecoration : Java.Lang.Object { }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>One clickable item per entry of its menu; a click reports the item to the listener.</summary>
    public class BottomNavigationView : FrameLayout
    {
        IOnNavigationItemSelectedListener listener;
        public BottomNavigationView(Context context) : base(context) { }
        public void SetOnNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => this.listener = listener;

        internal void SetMenu(List<IMenuItem> items)
        {
            foreach (MenuItem item in items)
            {
                var view = new TextView(Context) { Id = item.ItemId, Text = item.Title, LayoutParameters = new LayoutParams(96, LayoutParams.MatchParent) };
                // The listener's return value is ignored, while Android uses it to decide whether
                // to show the item as selected.
                view.Click += (s, e) => listener?.OnNavigationItemSelected(item);
                AddView(view);
            }
        }

        public interface IOnNavigationItemSelectedListener { bool OnNavigationItemSelected(IMenuItem item); }
    }
}
