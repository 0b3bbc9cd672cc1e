/*
 * Runs the app's single portrait screen: it applies a saved language, builds three tab fragments
 * and switches among them by hiding and showing, and hooks up banner and interstitial ads,
 * analytics, a topic subscription, a store-rating prompt and a version check. The bottom
 * navigation drives switching: each tab change first halts playback in the tabs being left, then
 * shows the chosen fragment, then may show an interstitial. The casts in navigation depend on the
 * static ListFragments holding main, multi-wave and settings at indexes 0, 1 and 2. The ad
 * listeners keep ads coming: the banner retries on one failure code, and a new interstitial is
 * requested whenever one is closed.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using Firebase.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using AuditApp.Android;
using EventHandler = System.EventHandler;
using Android.Gms.Ads;
using Android.App;
using Android.Gms.Ads;
using Android.OS;
using Android.Widget;
using static Android.Content.PM.PackageManager;
using static Android.Support.V7.Widget.RecyclerView;
using Android.Content.Res;
using Java.Util;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using Firebase.Messaging;
using Android.Gms.Ads;
using Firebase.Messaging;
using Microsoft.AppCenter;
using System;
using System.Collections.Generic;


namespace Advance_Frequency_Generator
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Name = "awesome.demo.mainactivity")]
    public class MainActivity : AppCompatActivity, BottomNavigationView.IOnNavigationItemSelectedListener, ViewPager.IPageTransformer
    {
        /// <summary>
        /// Id of the last selected navigation item, which show_add compares against; it starts at
        /// action_1 because the main fragment is the one shown first.
        /// </summary>
        int last_itemid = Resource.Id.action_1;
        /// <summary>
        /// Static so the tabs can reach each other; each activity fills it with its own three tabs.
        /// </summary>
        public static List<Android.Support.V4.App.Fragment> ListFragments = new List<Android.Support.V4.App.Fragment>();
        public Android.Support.V4.App.Fragment CurrentFragment;
        /// <summary>
        /// Most recent fragment transaction; OnCreate adds the tabs only while this is still null.
        /// </summary>
        public Android.Support.V4.App.FragmentTransaction trans;
        /// <summary>
        /// The fragment now visible, which ShowFragment hides before showing the next; OnCreate
        /// sets it to the main fragment before any tab change can happen.
        /// </summary>
        private Android.Support.V4.App.Fragment currentFragment;
        FirebaseAnalytics mFirebaseAnalytics;
        protected Android.Gms.Ads.InterstitialAd mInterstitialAd;
        /// <summary>
        /// Each call makes a new interstitial, replacing the previous one, and starts loading it;
        /// AdListener2 calls this again on close so a fresh ad is loading for the next tab change.
        /// </summary>
        public void ask_for_ads()
        {
            mInterstitialAd = new Android.Gms.Ads.InterstitialAd(this);
            Android.Gms.Ads.MobileAds.Initialize(this, "YOUR_ADMOB_APP_ID");
            mInterstitialAd.AdUnitId = ("YOUR_INTERSTITIAL_AD_UNIT_ID");
            AdRequest adRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID")
              .AddKeyword("Software")
              .AddKeyword("game")
              .Build();
            // The listener keeps this activity so its close handler can call ask_for_ads.
            mInterstitialAd.AdListener = new AdListener2(this);
            mInterstitialAd.LoadAd(adRequest);
        }
        /// <summary>
        /// Fetches version JSON and prompts whenever the server's VersionNumber differs from the
        /// installed version code, not only when it is higher: server "12" with installed 11 shows
        /// the dialog, server "11" does not. Any exception while fetching, parsing or building the
        /// dialog ends the check with no dialog.
        /// </summary>
        private async void Request_update()
        {
            Request_Version request = new Request_Version();
            try
            {
                string result;
                result = await request.Get_version();
                var version_object = JsonConvert.DeserializeObject<DTO_Version>(result);
                int version_code;
                // The installed integer versionCode; it is turned into a string below, so "012"
                // from the server would not equal 12.
                version_code = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode;
                if (version_object.VersionNumber != version_code.ToString())
                {
                    using (var builder = new Android.App.AlertDialog.Builder(this))
                    {
                        builder.SetTitle(Resources.GetString(Resource.String.update));
                        builder.SetMessage(Resources.GetString(Resource.String.new_update));
                        builder.SetPositiveButton(Resources.GetString(Resource.String.update), (s, e) =>
                        {
                            Intent intent = new Intent(Intent.ActionView);
                            // The server's Link is opened by whatever app handles that URI;
                            // NewTask lets it start as its own task.
                            intent.SetData(Android.Net.Uri.Parse(version_object.Link));
                            intent.AddFlags(ActivityFlags.NewTask);
                            StartActivity(intent);
                        });
                        builder.SetNegativeButton(Resources.GetString(Resource.String.cancel), (s, e) => { });
                        builder.Show();
                    }
                }
            }
            catch { }

        }
        /// <summary>
        /// Hides the old fragment and shows the new one instead of replacing it, so every tab keeps
        /// its views and state between switches.
        /// </summary>
        public void ShowFragment(Android.Support.V4.App.Fragment fragment, string tag)
        {
            trans = SupportFragmentManager.BeginTransaction();
            trans.Hide(currentFragment);
            trans.Show(fragment);
            trans.Commit();
            currentFragment = fragment;
        }
        /// <summary>
        /// Reapplies the saved language each time the activity returns, so a language chosen
        /// elsewhere takes effect; a null or empty setting keeps the system locale.
        /// </summary>
        protected override void OnResume()
        {
            if (!string.IsNullOrEmpty(SharedPreference.get_lang()))
            {
                Locale.Default = new Locale(SharedPreference.get_lang());
                var config = new Configuration();
                config.Locale = Locale.Default;
                Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
            }
            base.OnResume();

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Saved fragments are not restored: this activity makes and adds its own tabs below, and
            // they have no constructor the system could restore them with.
            base.OnCreate(null);
            // Applied before SetContentView so the layout inflates with strings for the chosen
            // language.
            if (!string.IsNullOrEmpty(SharedPreference.get_lang()))
            {
                Locale.Default = new Locale(SharedPreference.get_lang());
                var config = new Configuration();
                config.Locale = Locale.Default;
                Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
            }

            AppCenter.Start("YOUR_APPCENTER_SECRET",
                   typeof(Microsoft.AppCenter.Crashes.Crashes));
            SetContentView(Resource.Layout.activity_main);
            MobileAds.Initialize(this, "YOUR_ADMOB_APP_ID");
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();

            MyAdListener myAdListener;
            // The banner listener gets the view so it can retry loading after a failure.
            myAdListener = new MyAdListener(mAdView, adRequest);
            mAdView.AdListener = myAdListener;
            mAdView.LoadAd(adRequest);

            BottomNavigationView navigation = FindViewById<BottomNavigationView>(Resource.Id.navigation);
            navigation.SetOnNavigationItemSelectedListener(this);
            // Indexes 0, 1 and 2 point at the main, multi-wave and settings fragments.
            ListFragments.Clear();
            // The list is static and outlives this activity, so without the Clear above a
            // recreated activity would append after the old fragments and indexes 0 to 2 would
            // still point at them.
            ListFragments.Add(new FragmentMain(this));
            ListFragments.Add(new FragmentMultiWaves(this));
            ListFragments.Add(new FragmentSettings(this));


            // Adds settings and multi-wave hidden, then main last, so only the main fragment is
            // visible and currentFragment matches it.
            if (trans == null)
            {
                trans = SupportFragmentManager.BeginTransaction();
                trans.Add(Resource.Id.frameLayout, ListFragments[2], "2");
                trans.Hide(ListFragments[2]);
                trans.Add(Resource.Id.frameLayout, ListFragments[1], "1");
                trans.Hide(ListFragments[1]);
                trans.Add(Resource.Id.frameLayout, ListFragments[0], "0");
                currentFragment = ListFragments[0];
                trans.Commit();
            }
            mFirebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            FirebaseMessaging.Instance.SubscribeToTopic("update");
            // The prompt thresholds are set before Run so that call sees them.
            AuditApp.Android.AndroidPlaystoreAudit.Instance.UsesUntilPrompt = 3;
            AuditApp.Android.AndroidPlaystoreAudit.Instance.TimeUntilPrompt = TimeSpan.FromDays(5);
            AuditApp.Android.AndroidPlaystoreAudit.Instance.Run(this);
            // The interstitial starts loading at launch so it may be ready by the first tab
            // change; Request_update is not awaited, so OnCreate returns while the check runs.
            ask_for_ads();
            Request_update();

        }
        /// <summary>
        /// For a different tab the interstitial is shown only if loaded, otherwise nothing happens;
        /// reselecting the same tab requests a new interstitial instead. Example: last action_1,
        /// pick action_2 shows an ad if ready; pick action_2 again calls ask_for_ads.
        /// </summary>
        private void show_add(int newid, int oldid)
        {
            if (newid != oldid)
            {
                if (mInterstitialAd.IsLoaded)
                {
                    mInterstitialAd.Show();
                }
            }
            else
            {
                ask_for_ads();
            }
            last_itemid = newid;
        }
        /// <summary>
        /// Returns true for the three known items so the navigation marks them selected, and false
        /// for any other id.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_1:
                    int newid = Resource.Id.action_1;
                    //  stop playing
                    foreach (DTORecyclerMultiwaves data in FragmentMultiWaves.RecyclerData)
                    {
                        // Resetting leaves each row's ManualResetEvent unsignaled, so anything
                        // waiting on it blocks until it is set again.
                        data.is_playing = false;
                        data._manualResetEvent.Reset();
                    }

                    ShowFragment(ListFragments[0], "0");
                    ((FragmentMultiWaves)ListFragments[1]).recyclerView.GetAdapter().NotifyDataSetChanged();
                    // Called after the switch so the comparison still sees the previous tab's id.
                    show_add(newid, last_itemid);

                    return true;
                case Resource.Id.action_2:

                    // Leaving for the multi-wave tab pauses the main tab and puts its button label
                    // back to play.
                    newid = Resource.Id.action_2;
                    ((FragmentMain)ListFragments[0])._manualResetEvent.Reset();
                    ((FragmentMain)ListFragments[0]).is_playing = false;
                    ShowFragment(ListFragments[1], "1");
                    ((FragmentMain)ListFragments[0]).play_pause.Text = GetString(Resource.String.play);
                    show_add(newid, last_itemid);
                    return true;
                case Resource.Id.action_3:
                    // Settings halts both playing tabs, refreshing the multi-wave rows so they
                    // draw as stopped.
                    newid = Resource.Id.action_3;
                    //  stop playing
                    foreach (DTORecyclerMultiwaves data in FragmentMultiWaves.RecyclerData)
                    {
                        data.is_playing = false;
                        data._manualResetEvent.Reset();
                    }
                    ((FragmentMultiWaves)ListFragments[1]).recyclerView.GetAdapter().NotifyDataSetChanged();
                    ((FragmentMain)ListFragments[0])._manualResetEvent.Reset();
                    ((FragmentMain)ListFragments[0]).is_playing = false;
                    ((FragmentMain)ListFragments[0]).play_pause.Text = GetString(Resource.String.play);
                    ShowFragment(ListFragments[2], "2");
                    show_add(newid, last_itemid);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Both sides move toward the centre while shrinking and fading. Example: position -0.5
        /// gives TranslationX 0.4 times the width, scale 0.85, alpha 0.8; position 0.5 gives the
        /// same with TranslationX -0.4 times the width; position 0 leaves the page unchanged.
        /// </summary>
        public void TransformPage(View page, float position)
        {
            if (position <= 0)
            {
                page.TranslationX = page.Width * 0.8f * Math.Abs(position);
                page.ScaleY = page.ScaleX = 1.0f - 0.3f * Math.Abs(position);
                page.Alpha = 1.0f - Math.Abs(position) * 0.4f;
            }
            else
            {
                page.TranslationX = page.Width * -0.8f * Math.Abs(position);
                page.ScaleY = page.ScaleX = 1.0f - 0.3f * Math.Abs(position);
                page.Alpha = 1.0f - Math.Abs(position) * 0.4f;
            }
        }
    }
        /// <summary>
        /// Banner listener that retries after error code 3, at most 10 times; count is never reset,
        /// so that limit covers the listener's whole life.
        /// </summary>
        class MyAdListener : AdListener
        {
            private AdView adview;
            private AdRequest req;
            private int count = 0;

            public MyAdListener(AdView adview, AdRequest req) : base()
            {
                this.adview = adview;
                this.req = req;
            }

            public override void OnAdFailedToLoad(int errorCode)
            {
                // inc count of failed requests for requesting new adds
                if (errorCode == 3)
                {
                    if (count < 10)
                    {
                        count++;
                        // Each retry builds a fresh request rather than reusing the stored one.
                        AdRequest adRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID")
                         .Build();
                        adview.AdListener = this;
                        adview.LoadAd(adRequest);


                    }


                }


            }
            /// <summary>
            /// Makes the banner visible once an ad arrives.
            /// </summary>
            public override void OnAdLoaded()
            {
                adview.Visibility = ViewStates.Visible;
            }
        }       
        /// <summary>
        /// Interstitial listener that reacts only to closing, requesting the next ad through the
        /// activity.
        /// </summary>
        internal class AdListener2 : AdListener
    {
        protected MainActivity context;

        public AdListener2(MainActivity t)
        {
            context = t;
        }
        public override void OnAdLoaded()
        {

        }

        public override void OnAdFailedToLoad(int errorCode)
        {
        }
        public override void OnAdClosed()
        {
            context.ask_for_ads();
        }
    }


}
