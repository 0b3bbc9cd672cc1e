/*
 * Drives the tone generator screen. A five-page ViewPager picks the wave type, and its page index
 * doubles as the ToneInfo.ToneType value. A log-scaled slider sets the frequency and a dB slider
 * sets the amplitude. The first press of play starts one background loop; each pass it reads the
 * current page, frequency and amplitude, asks GenerateSamples for a one-eighth-second buffer,
 * draws that buffer on the UI thread and writes it to an AudioTrack. UI handlers and the audio
 * thread share frequincy, pager and Amp without locks, and play/pause only opens or closes
 * _manualResetEvent.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Threading;
using Android.Media;
using Android.Graphics;
using Android.Content;
using Com.XW.Repo;


namespace Advance_Frequency_Generator
{
    public class FragmentMain : Android.Support.V4.App.Fragment, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Views.View.IOnTouchListener
    {
        AdapterPagerWavesType adapter_Banner;
        public Android.Support.V4.View.ViewPager pager;
        MainActivity context;
        /// <summary>
        /// This fragment's one audio thread. Once started it is never replaced, and play/pause only
        /// gates it through _manualResetEvent; OnDestroy ends it.
        /// </summary>
        public Thread MainThread;
        DrawShape view_shape;
        public DrawWaveInTouch view_draw_shape;
        BubbleSeekBar freq, Amp;
        public Button play_pause;
        public bool is_playing;
        public ToneInfo toneInfo = new ToneInfo();
        TextView textFreq;
        /// <summary>
        /// Starts signaled, but nothing waits on it until PlaySound creates the thread.
        /// Play_pause_Click sets it to let the loop run and resets it to hold the loop at WaitOne
        /// before its next buffer.
        /// </summary>
        public ManualResetEvent _manualResetEvent = new ManualResetEvent(true);
        /// <summary>
        /// Frequency captured on touch-down of the frequency slider; OnTouch compares it on
        /// touch-up to tell a tap from a drag.
        /// </summary>
        public int int_last_freq = 440;
         public  Android.Support.V7.Widget.AppCompatRadioButton Img_Coustom;
        /// <summary>
        /// Current frequency in Hz. The slider handler and the entry dialog write it on the UI
        /// thread, and the audio loop reads it on every pass.
        /// </summary>
        public int frequincy { get; set; } = 440;
        public FragmentMain(MainActivity context)
        {
            this.context = context;
        }

        /// <summary>
        /// The five titles follow the order of ToneInfo.ToneType (Saw, Square, Sine, noise,
        /// coustom), because pager.CurrentItem is cast straight to that enum.
        /// </summary>
        void init_adapter(View view)
        {

            // Instantiate a ViewPager and a PagerAdapter.
            string[] BannerData = {
                "Saw",
                "Square",
                "Sine",
                "Noise",
                "Coustom"
            };
            adapter_Banner = new AdapterPagerWavesType(context, BannerData);
            pager = view.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.pager);
            // A limit of 4 pages on each side keeps all five pages alive, so swiping does not
            // recreate them.
            pager.OffscreenPageLimit = 4;
            pager.Adapter = adapter_Banner;
            pager.SetPageTransformer(false, context);
            adapter_Banner.NotifyDataSetChanged();

            // Page 2 (Sine) is selected before the listener is registered. OnPageSelected uses
            // view_draw_shape, which OnCreateView only creates later, so that method does not run
            // for this first selection.
            pager.CurrentItem = 2;
            pager.SetOnPageChangeListener(this);

        }

        public void PlaySound()
        {
            // Only the first call builds the thread and the AudioTrack; later calls do nothing,
            // and resuming is left to the event in Play_pause_Click.
            if (MainThread == null)
            {
                toneInfo = new ToneInfo();
                toneInfo.Freq = frequincy;
                // Amp.Progress is in dB; DB2Lin turns it into a linear peak sample value, e.g. 80
                // dB gives 10000.
                toneInfo.Amp = DB2Lin(Amp.Progress);
                toneInfo.toneType = (ToneInfo.ToneType)pager.CurrentItem;

                AudioTrack track = null;
                GenerateSamples sampleclass = new GenerateSamples();
                // SampleRate / 8 is passed as the buffer size in bytes; at 44100 Hz that is 5512
                // bytes, or 2756 mono 16-bit frames.
                int minSize = toneInfo.SampleRate / 8;
                track = new AudioTrack(Android.Media.Stream.Music, toneInfo.SampleRate, ChannelOut.Mono,
                    Android.Media.Encoding.Pcm16bit, minSize, AudioTrackMode.Stream);

                MainThread = new Thread(new ThreadStart(() =>
                {
                    // The track is released when OnDestroy aborts the thread.
                    try
                    {
                    while (true)
                    {
                    // The gate is checked once per buffer, so a pause takes effect after the
                    // buffer in progress has been written.
                    _manualResetEvent.WaitOne(Timeout.Infinite);

                    // Page, frequency and amplitude are read again on every pass, so changes from
                    // the UI reach the sound within one buffer.
                    toneInfo.toneType = (ToneInfo.ToneType)pager.CurrentItem;
                    toneInfo.Freq = frequincy;
                    toneInfo.Amp = DB2Lin(Amp.Progress);
                    // Returns the same ToneInfo, with generatedSnd pointing at the generator's
                    // reused array and LastValue advanced by one.
                    toneInfo = sampleclass.GenerateOscillatorSampleData(this, toneInfo);

                    context.RunOnUiThread(() =>
                    {
                        view_shape.update(toneInfo.generatedSnd, toneInfo.Freq, 4 * 120, 5, true, (float)toneInfo.Amp);
                    });

                    // In stream mode Write blocks until the track has room, which paces this loop
                    // to the playback rate.
                    track.Write(toneInfo.generatedSnd, 0, toneInfo.play_lenght);
                    track.Play();
                }
                    }
                    finally { track.Release(); }

            }));
                MainThread.Start();
            }

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDestroy()
        {
            // MainThread is null if play was never pressed, so there is nothing to stop.
            MainThread?.Abort();
            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                           Bundle savedInstanceState)
        {
            View view = context.LayoutInflater.Inflate(Resource.Layout.Main, container, false);
            init_adapter(view);
            freq = view.FindViewById<BubbleSeekBar>(Resource.Id.bubbleseek);
            // Slider positions are plain integers between the stored minimum and maximum
            // frequency; lin2log and log2lin bend that linear range into an exponential one.
            freq.Min = SharedPreference.GetMinFreq();
            freq.Max = SharedPreference.GetMaxFreq();
            freq.InitConfigByPriority();
            freq.Invalidate();
            Amp = view.FindViewById<BubbleSeekBar>(Resource.Id.bubbleseekAmp);
            // The amplitude slider's upper bound is the stored maximum in dB.
            Amp.Max = SharedPreference.GetMaxAmp();
            Amp.InitConfigByPriority();

            play_pause = view.FindViewById<Button>(Resource.Id.play_pause);

            textFreq = view.FindViewById<TextView>(Resource.Id.textFreq);
            LinearLayout draw_shap_layout = view.FindViewById<LinearLayout>(Resource.Id.draw_shap_layout);
            LinearLayout bubble_layout = view.FindViewById<LinearLayout>(Resource.Id.bubble_layout);
            view_shape = new DrawShape(context);
            view_shape.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            draw_shap_layout.AddView(view_shape);

            LinearLayout draw_view = view.FindViewById<LinearLayout>(Resource.Id.drawview);
            Android.Support.V7.Widget.AppCompatRadioButton saw = view.FindViewById<Android.Support.V7.Widget.AppCompatRadioButton>(Resource.Id.Saw);
            Android.Support.V7.Widget.AppCompatRadioButton square = view.FindViewById<Android.Support.V7.Widget.AppCompatRadioButton>(Resource.Id.Square);
            Android.Support.V7.Widget.AppCompatRadioButton sine = view.FindViewById<Android.Support.V7.Widget.AppCompatRadioButton>(Resource.Id.Sine);
            Android.Support.V7.Widget.AppCompatRadioButton noise = view.FindViewById<Android.Support.V7.Widget.AppCompatRadioButton>(Resource.Id.Noise);
            Img_Coustom = view.FindViewById<Android.Support.V7.Widget.AppCompatRadioButton>(Resource.Id.Coustom);
            // Each radio button jumps to its page without animation; the index passed matches the
            // ToneType order.
            saw.Click += delegate
            {
                pager.SetCurrentItem(0, false);
            };
            square.Click += delegate
            {
                pager.SetCurrentItem(1, false);
            };
            sine.Click += delegate
            {
                pager.SetCurrentItem(2, false);
            };
            noise.Click += delegate
            {
                pager.SetCurrentItem(3, false);
            };
            Img_Coustom.Click += delegate{
                pager.SetCurrentItem(4, false);
            };
            view_draw_shape = new DrawWaveInTouch(context, this);
            view_draw_shape.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.MatchParent,
                                                               Android.Widget.LinearLayout.LayoutParams.MatchParent);
            draw_view.AddView(view_draw_shape);
            play_pause.Click += Play_pause_Click;
            // The fragment's OnTouch watches this slider to detect taps; it returns false, so the
            // slider still handles drags.
            freq.SetOnTouchListener(this);

            // The slider is placed at 440 Hz on the log scale, and frequincy is then read back
            // through lin2log, so it holds what that position maps to after rounding. With a
            // 20–20000 Hz range, log2lin(440) is 8961.
            freq.SetProgress(log2lin(440));
            freq.SetBubbleText("440");
            frequincy = lin2log(freq.Progress);
            // Amplitude starts at 80 dB, or at the maximum when that is lower.
            if (Amp.Max < 80)
            {
                Amp.SetProgress(Amp.Max);
                Amp.SetBubbleText(Amp.Max + "");
            }
            else
            {

                Amp.SetProgress(80);
                Amp.SetBubbleText(80 + "");
            }

            textFreq.Click += delegate
            {
                ShowFreqDialog();
            };
            freq.ProgressChanged += delegate
            {

                // If lin2log throws, both the bubble and the frequency fall back to 0.
                int fre = 0;
                try
                {
                    fre = lin2log(freq.Progress);

                }
                catch { }

                freq.SetBubbleText(fre + "");
                frequincy = fre;

            };

            Amp.ProgressChanged += delegate
           {
               Amp.SetBubbleText(Amp.Progress + "");
           };


            return view;

        }


        /// <summary>
        /// Maps a slider position to a frequency on an exponential curve, so that the minimum
        /// position gives minp and the maximum gives maxp.
        /// </summary>
        public static int lin2log(int z)
        {
            int minp = SharedPreference.GetMinFreq();
            int maxp = SharedPreference.GetMaxFreq();

            // minv is the growth of the exponent per slider step, ln(maxp/minp)/(maxp−minp), and
            // the result equals maxp·e^(minv·(z−maxp)). With a 20–20000 Hz range, the midpoint
            // z=10010 gives 632 Hz, the geometric mean of the two limits.
            double minv = System.Math.Log((double)maxp / minp) / (maxp - minp);

           return (int) System.Math.Round( maxp / System.Math.Exp(minv * maxp) * System.Math.Exp(minv * z));
        
                }
        /// <summary>
        /// Inverse of lin2log: solves maxp·e^(minv·(p−maxp)) = z for p, so 440 Hz on a 20–20000
        /// range returns 8961. z must be positive for the logarithm.
        /// </summary>
        public static int log2lin(int z)
        {

            int minp = SharedPreference.GetMinFreq();
            int maxp = SharedPreference.GetMaxFreq();
            double minv = System.Math.Log((double)maxp / minp) / (maxp - minp);

            // For a given logarithmic value z, calculate the slider position p
            return (int)System.Math.Round((System.Math.Log((double)(z)) - System.Math.Log(maxp / System.Math.Exp(minv * maxp))) / minv);
        }
        /// <summary>
        /// Converts a linear amplitude to decibels with 20·log10(z); 10000 gives 80.
        /// </summary>
        public static double lin2DB( int z)
        {
            return 20 * System.Math.Log10(z);
        }
        /// <summary>
        /// Converts decibels to a rounded linear amplitude with 10^(z/20). 80 dB gives 10000 and 84
        /// dB gives 15849, which still fits a 16-bit sample.
        /// </summary>
        public static int DB2Lin(double z)
        {

            return (int)System.Math.Round(System.Math.Pow(10, z / 20));
        }

        /// <summary>
        /// The first press creates and starts the audio thread before opening the gate; later
        /// presses only toggle the gate and the label.
        /// </summary>
        void Play_pause_Click(object sender, EventArgs e)
        {
            if (!is_playing)
            {
                PlaySound();
                 is_playing = !is_playing;
                play_pause.Text = context.GetString(Resource.String.Playing);
                _manualResetEvent.Set();

            }
            else
            {
              play_pause.Text = context.GetString(Resource.String.Play);

                is_playing = !is_playing;
                _manualResetEvent.Reset();
            }

        }
        /// <summary>
        /// Accepts values from 0 to 20000. The slider is moved to the typed value, and frequincy is
        /// then read back from the slider position, so the stored frequency is the rounded value
        /// that position represents. Non-numeric text makes int.Parse throw, which shows the
        /// Jusenumber toast instead.
        /// </summary>
        void ShowFreqDialog()
        {
            using (var builder = new AlertDialog.Builder(context, Resource.Style.AppTheme_Dialog))
            {
                builder.SetTitle(Resources.GetString(Resource.String.alert_management_about));

                //set_view
                View layout = LayoutInflater.Inflate(Resource.Layout.alert_management_freq, null);
                EditText code = layout.FindViewById<EditText>(Resource.Id.code);

                builder.SetView(layout);
                builder.SetPositiveButton(Resources.GetString(Resource.String.alert_management_ok_button), (s, a) =>
                {
                    try
                    {
                        if (int.Parse(code.Text) >= 0 && int.Parse(code.Text) <= 20000)
                        {
                            freq.SetProgress(log2lin(int.Parse(code.Text)));
                            frequincy = lin2log(freq.Progress);
                        }
                        else
                        {
                            Toast.MakeText(context, Resource.String.Errorfreq, ToastLength.Short).Show();
                        }
                    }

                    catch
                    {
                        Toast.MakeText(context, Resource.String.Jusenumber, ToastLength.Short).Show();
                    }



                });
                builder.SetNegativeButton(Resources.GetString(Resource.String.alert_management_cancel_button), (s, a) =>
                {


                });
                builder.Show();
            }
        }

        #region methods_implementation
        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {

        }

        /// <summary>
        /// Resets the drawn wave path for the newly selected wave type.
        /// </summary>
        public void OnPageSelected(int position)
        {
            view_draw_shape.reset_path_array((ToneInfo.ToneType)pager.CurrentItem);
        }
        #endregion

        /// <summary>
        /// A touch-up with the frequency unchanged since touch-down counts as a tap and opens the
        /// entry dialog; a drag that changed the frequency does not. Every case returns false, so
        /// the slider's own touch handling still runs.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    int_last_freq = frequincy;

                    return false;

                case MotionEventActions.Up:
                    if (int_last_freq == frequincy)
                    {
                        ShowFreqDialog();


                    }
                    return false;


                default:
                    return false;
            }
        }
    }
}
