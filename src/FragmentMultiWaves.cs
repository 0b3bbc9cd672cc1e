using Android.Support.V4.App;
using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Android.App;
using Android.Content;


namespace Advance_Frequency_Generator
{
    /// <summary>
    /// Fragment that shows up to six layered tones and a combined live preview. The tone list is
    /// static, so it outlives recreated fragment instances.
    /// </summary>
    public class FragmentMultiWaves : Android.Support.V4.App.Fragment
    {
        MainActivity context;
        public FragmentMultiWaves(MainActivity context) { this.context = context; }
        /// <summary>
        /// This fragment's one redraw loop, however many times its view is created; OnDestroy ends
        /// it.
        /// </summary>
        public Thread MainThread2;
        public RecyclerView recyclerView;
        AdapterRecyclerMultiwaves RecyclerAdapter;
        public static List<DTORecyclerMultiwaves> RecyclerData;
        DrawMultiWaves view_shape;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDestroy()
        {
            MainThread2?.Abort();
            base.OnDestroy();
        }

        public Color GenerateRandomColor()
        {
            // A new Random is created on each call, so calls made close together can repeat the
            // same seed. The upper bound 255 is exclusive, so each channel ranges over 0 to 254.
            var rnd = new System.Random();
            return Color.Argb(255, rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255));
        }

        public void DrawMultiwaves()
        {
            if(MainThread2 == null)
            {
                // Background loop that redraws the preview about 8 times a second. Drawing is
                // marshalled to the UI thread because views must be touched only there. The loop
                // runs until the fragment is destroyed.
                MainThread2 = new Thread(() =>
                {
                    while (true)
                    {
                        Thread.Sleep(125);
                        context.RunOnUiThread(() =>
                        {
                            if (RecyclerData != null)
                            {
                                // Reads the view_shape field on each tick, so after a view is
                                // recreated the loop draws into the newest view.
                                view_shape.update(RecyclerData, 480);
                            }
                        });
                    }
                });
                MainThread2.Start();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = context.LayoutInflater.Inflate(Resource.Layout.fragMultiwaves, container, false);
            Button btn_add_new_tone = view.FindViewById<Button>(Resource.Id.add_multiwaves_btn);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.fragmultiWavesRecycler);
            // The list is created only the first time, seeded with one tone, so existing tones
            // survive view recreation; the adapter is made with this fragment's activity.
            if (RecyclerData == null)
            {
                RecyclerData = new List<DTORecyclerMultiwaves>();
                RecyclerData.Add(new DTORecyclerMultiwaves());
                RecyclerData[0].color = GenerateRandomColor();
            }
            RecyclerAdapter = new AdapterRecyclerMultiwaves(RecyclerData, context);
            view_shape = new DrawMultiWaves(context);
            view_shape.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            (view.FindViewById<LinearLayout>(Resource.Id.linear_courve_shape_fragMultiwaves))
                .AddView(view_shape);

            var decoration = new DividerItemDecoration(context, DividerItemDecoration.Vertical);
            decoration.SetDrawable(context.Resources.GetDrawable(Resource.Drawable.divider));
            recyclerView.AddItemDecoration(decoration);
            recyclerView.SetLayoutManager(new LinearLayoutManager(context));
            recyclerView.SetAdapter(RecyclerAdapter);

            btn_add_new_tone.Click += (e, s) =>
            {
                // The count check allows an add while 5 or fewer tones exist, which caps the list
                // at 6.
                if (RecyclerData.Count <= 5)
                {
                    RecyclerData.Add(new DTORecyclerMultiwaves()
                    { 
                        color = GenerateRandomColor(),
                    });
                    RecyclerAdapter.NotifyDataSetChanged();
                    recyclerView.ScrollToPosition(RecyclerData.Count - 1);
                }
                else
                    Toast.MakeText(context, context.GetString(Resource.String.message_frag_multiwaves_tone_count), ToastLength.Short).Show();
            };
            DrawMultiwaves();
            return view;
        }
    }
}
