/*
 * Shows a list of tones in a RecyclerView, one card per DTORecyclerMultiwaves, where each card
 * edits its tone's frequency, amplitude, wave type and color and starts or pauses its sound. The
 * adapter inflates cards and copies tone state into them. Each view holder wires its controls so
 * that every change is written into FragmentMultiWaves.RecyclerData at the holder's
 * AdapterPosition, so that list must hold the same items in the same order as the adapter. Playing
 * a tone starts one background thread per item, which generates samples and writes them to an
 * AudioTrack while the item's ManualResetEvent is signaled. Deleting a tone aborts that thread and
 * removes the item.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Support.Design.Widget;
using Com.XW.Repo;
using System.Threading;
using Android.Media;

namespace Advance_Frequency_Generator
{
    class AdapterRecyclerMultiwaves : RecyclerView.Adapter
    {
        /// <summary>
        /// These events are raised when a whole card is tapped or long-pressed. The holder builds
        /// the args, and OnClick and OnLongClick below forward them with the adapter as sender.
        /// </summary>
        public event EventHandler<AdapterRecyclerMultiwavesClickEventArgs> ItemClick;
        public event EventHandler<AdapterRecyclerMultiwavesClickEventArgs> ItemLongClick;
        /// <summary>
        /// OnBindViewHolder and ItemCount read this list, while the card handlers write to
        /// FragmentMultiWaves.RecyclerData, so both must hold the same items for edits to match
        /// what is displayed.
        /// </summary>
        public List<DTORecyclerMultiwaves> items;
        MainActivity context;

        public AdapterRecyclerMultiwaves(List<DTORecyclerMultiwaves> items,MainActivity context)
        {
            this.items = items;
            this.context = context;
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Setup the view holder
            View itemView = null;
            // Every card uses the same layout, whatever viewType is passed.
            int id = Resource.Layout.card_recycler_multiwaves;
           itemView = LayoutInflater.From(parent.Context).
                        Inflate(id, parent, false);

            // The controls are looked up once here and stored in the holder, so OnBindViewHolder
            // can set them without searching the view again. The holder's constructor separately
            // configures the seek bars and attaches all handlers.
            ImageView Img_play_pause = itemView.FindViewById<ImageView>(Resource.Id.Img_play_pause);
            ImageView Img_settings = itemView.FindViewById<ImageView>(Resource.Id.Img_settings);

            AppCompatRadioButton Img_Saw = itemView.FindViewById<AppCompatRadioButton>(Resource.Id.Img_Saw);
            AppCompatRadioButton Img_Square = itemView.FindViewById<AppCompatRadioButton>(Resource.Id.Img_Square);
            AppCompatRadioButton Img_Sin = itemView.FindViewById<AppCompatRadioButton>(Resource.Id.Img_Sin);
            AppCompatRadioButton Img_Noise = itemView.FindViewById<AppCompatRadioButton>(Resource.Id.Img_Noise);

            BubbleSeekBar freq = itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq);
            BubbleSeekBar Amp = itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp);


            // There is buction inside the view, create handler
            var recyclerViewHolder = new AdapterRecyclerMultiwavesViewHolder(context,itemView, OnClick, OnLongClick)
            {
                Amp = Amp,
                freq = freq,
                Img_play_pause = Img_play_pause,
                Img_Noise = Img_Noise,
                Img_Sin = Img_Sin,
                Img_Square = Img_Square,
                Img_Saw = Img_Saw,
                img_settings = Img_settings,

            };
            return recyclerViewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            //set values

            DTORecyclerMultiwaves dto = items[position];

            // The card is refreshed from the item. Frequency is placed on the bar through
            // FragmentMain.log2lin while the bubble shows the raw Freq. Amplitude is converted
            // with FragmentMain.lin2DB and rounded to a whole step, and the bubble then shows that
            // step.
            AdapterRecyclerMultiwavesViewHolder holder = viewHolder as AdapterRecyclerMultiwavesViewHolder;
            holder.freq.SetProgress((float)FragmentMain.log2lin(dto.toneInfo.Freq));
            holder.freq.SetBubbleText(dto.toneInfo.Freq.ToString());
            // Both bars take the tone's color for their bubble and second track, so a color change
            // shows once the item is rebound.
            holder.freq.SetBubbleColor((int)dto.color);
            holder.freq.SetSecondTrackColor((int)dto.color);

            holder.Amp.SetProgress((int)Math.Round(FragmentMain.lin2DB(dto.toneInfo.Amp)));
            holder.Amp.SetBubbleText(holder.Amp.Progress.ToString());
            holder.Amp.SetBubbleColor((int)dto.color);
            holder.Amp.SetSecondTrackColor((int)dto.color);

            // The icon shows the action a tap will take: pause while playing, play while stopped.
            if (dto.is_playing)
            { holder.Img_play_pause.SetImageResource(Resource.Drawable.ic_action_pause_button); }
            else
            { holder.Img_play_pause.SetImageResource(Resource.Drawable.ic_action_play_button); }

            // One radio button is checked for each of the four tone types.
            if (dto.toneInfo.toneType == ToneInfo.ToneType.noise)
            {holder.Img_Noise.Checked = true;}
            if (dto.toneInfo.toneType == ToneInfo.ToneType.Sine)
            { holder.Img_Sin.Checked = true; }
            if (dto.toneInfo.toneType == ToneInfo.ToneType.Saw)
            { holder.Img_Saw.Checked = true; }
            if (dto.toneInfo.toneType == ToneInfo.ToneType.Square)
            { holder.Img_Square.Checked = true; }
                    
           
        }
        public override int ItemCount
        {
            get { return items.Count;}
        }
        /// <summary>
        /// These forward the holder's click args to subscribers; with no subscriber, nothing
        /// happens.
        /// </summary>
        void OnClick(AdapterRecyclerMultiwavesClickEventArgs args) => ItemClick?.Invoke(this, args);
        void OnLongClick(AdapterRecyclerMultiwavesClickEventArgs args) => ItemLongClick?.Invoke(this, args);
    }

    /// <summary>
    /// Holds one card's controls and wires them in its constructor. The handlers look the tone up
    /// by AdapterPosition at the moment each event fires, so a recycled holder edits the item at
    /// its current position.
    /// </summary>
    public class AdapterRecyclerMultiwavesViewHolder : RecyclerView.ViewHolder
    {

        /// <summary>
        /// Creates the item's playback thread only when none exists yet, so repeated plays reuse
        /// one thread and one AudioTrack. Output is started and stopped through the item's
        /// ManualResetEvent, not through this method.
        /// </summary>
        public void Start_Sound(DTORecyclerMultiwaves item,MainActivity context)
        {
            if (item.MainThread == null)
            {
                #region 

                AudioTrack track = null;
                GenerateSamples sampleclass = new GenerateSamples();
                // The buffer size in bytes is an eighth of the sample rate; for example, 44100 Hz
                // gives 5512 bytes for a mono 16-bit PCM stream at the tone's rate.
                var bufferSize = item.toneInfo.SampleRate / 8;
                track = new AudioTrack(Android.Media.Stream.Music, item.toneInfo.SampleRate,
                                                       ChannelOut.Mono, Encoding.Pcm16bit,
                                                       bufferSize, AudioTrackMode.Stream);

                item.MainThread = new Thread(new ThreadStart(() =>
                {
                    // The track is released when deleting the tone aborts the thread.
                    try
                    {
                    while (true)
                    {
                        // Blocks while the item is paused. Because the event starts signaled, the
                        // thread produces sound as soon as it starts.
                        item._manualResetEvent.WaitOne(Timeout.Infinite);
                        // Each pass regenerates the buffer from the current toneInfo, so edits to
                        // frequency, amplitude and type made on the UI thread take effect on the
                        // next chunk. Then play_lenght values of generatedSnd are written, and
                        // Play is called again each pass.
                        item.toneInfo = sampleclass.GenerateOscillatorSampleData(item.toneInfo);
                        track.Write(item.toneInfo.generatedSnd, 0, item.toneInfo.play_lenght);
                        track.Play();
                    }
                    }
                    finally { track.Release(); }
                }));
                item.MainThread.Start();
                #endregion
            }
           
        }

        /// <summary>
        /// The adapter's object initializer assigns these properties after the constructor has run.
        /// The freq and Amp bars are the same views the constructor configures by id.
        /// </summary>
        public Android.Widget.ImageView Img_play_pause { get; set; }
        public Android.Widget.ImageView img_settings { get; set; }
        public Android.Support.V7.Widget.AppCompatRadioButton Img_Sin { get; set; }
        public Android.Support.V7.Widget.AppCompatRadioButton Img_Square { get; set; }
        public Android.Support.V7.Widget.AppCompatRadioButton Img_Saw { get; set; }
        public Android.Support.V7.Widget.AppCompatRadioButton Img_Noise { get; set; }
        public Android.Support.V7.Widget.AppCompatRadioButton Img_Coustom { get; set; }
        public BubbleSeekBar freq { get; set; }
        public BubbleSeekBar Amp { get; set; }

        /// <summary>
        /// Opens the card's settings menu, anchored on the settings icon. The position is captured
        /// when the menu opens and is used by the color and delete actions, while the frequency
        /// action reads AdapterPosition when its dialog is saved.
        /// </summary>
        void Show_menu(MainActivity context,View anchor, int position)
        {
            Android.Widget.PopupMenu menu = new Android.Widget.PopupMenu(context, anchor);
            menu.Inflate(Resource.Menu.Multi_waves_Recycler_Popup_list);
            menu.MenuItemClick += (s1, arg1) => {

                switch (arg1.Item.ItemId)
                {
                    case Resource.Id.Txt_sett_Frquency:
                        using (var builder = new Android.App.AlertDialog.Builder(context, Resource.Style.AlertDialogTheme))
                        {
                           
                            builder.SetTitle(context.Resources.GetString(Resource.String.Txt_Choose_Frquency));

                            View view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.dg_recycler_text_input_frquency,null);

                            EditText code = (EditText)view.FindViewById<EditText>(Resource.Id.et_freqs);
                            builder.SetView(view);

                            builder.SetPositiveButton(context.Resources.GetString(Resource.String.Btn_save), (e,s)=> {
                                try
                                {
                                    // Accepts whole numbers from 0 to 20000 inclusive. Text that
                                    // does not parse falls into the catch and shows the
                                    // enter-a-number toast. An out-of-range number shows the range
                                    // toast and leaves the tone unchanged.
                                    if (int.Parse(code.Text) >= 0 && int.Parse(code.Text) <= 20000)
                                    {
                                        freq.SetProgress((float)FragmentMain.log2lin(int.Parse(code.Text)));
                                        freq.SetBubbleText(((int)(int.Parse(code.Text))).ToString());

                                        // The stored frequency is read back from the bar's
                                        // progress through FragmentMain.lin2log, not taken from
                                        // the typed text.
                                        FragmentMultiWaves.RecyclerData[this.AdapterPosition].toneInfo.Freq = FragmentMain.lin2log(freq.Progress);
                                    }
                                    else
                                    {
                                        Toast.MakeText(context,Resource.String.Txt_Out_Of_Range,ToastLength.Short).Show();
                                        return;
                                    }
                                }
                                catch
                                {
                                    Toast.MakeText(context, Resource.String.Txt_enter_Number, ToastLength.Short).Show();
                                }
                                return;
                               });
                            builder.SetNegativeButton(context.Resources.GetString(Resource.String.Btn_Cancle), (e,s) => {
                                return;
                            });                  
                            builder.Show();
                        }
                               
                        break;

                    case Resource.Id.Txt_sett_ColorPicker:
                        using (var builder = new Android.App.AlertDialog.Builder(context, Resource.Style.AlertDialogTheme))
                        {

                            builder.SetTitle(context.GetString(Resource.String.Txt_ColorPicker_Title));

                            View view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.popup_color_picker, null);
                              LarsWerkman.HoloColorPicker.ColorPicker colorpicker = view.FindViewById<LarsWerkman.HoloColorPicker.ColorPicker>(Resource.Id.picker);
                            // The picker starts with the tone's current color as its old center
                            // color.
                            colorpicker.OldCenterColor = (int)FragmentMultiWaves.RecyclerData[this.AdapterPosition].color;
                            builder.SetView(view);

                            builder.SetPositiveButton(context.GetString(Resource.String.Btn_save), (e, s) => {
                                // The picked int color is turned into an uppercase hex string and
                                // parsed back as "#" plus that string; for example, 0xFF0000FF
                                // becomes "#FF0000FF". The whole list is then rebound so the cards
                                // pick up the new color.
                                var t = colorpicker.Color.ToString("X");
                                var Marge_test = Android.Graphics.Color.ParseColor("#" + t); 
                                FragmentMultiWaves.RecyclerData[position].color = Marge_test;
                                ((FragmentMultiWaves)MainActivity.ListFragments[1]).recyclerView.GetAdapter().NotifyDataSetChanged();
                                return;
                            });
                            builder.SetNegativeButton(context.GetString(Resource.String.Btn_Cancle), (e, s) => {
                                return;
                            });
                            builder.Show();
                        }
                        break;
                    case Resource.Id.Txt_sett_Delete:
                        // The playback thread is stopped, releasing its track, before the item is
                        // removed; once the item is gone, nothing refers to the thread any more.
                        if (FragmentMultiWaves.RecyclerData[position].MainThread != null)
                        {
                            FragmentMultiWaves.RecyclerData[position].MainThread.Abort();
                        }
                        // Removal is announced as one removed item plus a changed range covering
                        // every item after it, so later cards rebind with their new positions. For
                        // example, deleting index 1 of 5 leaves 4 items and marks the range (1,
                        // 3).
                        FragmentMultiWaves.RecyclerData.RemoveAt(position);
                        ((FragmentMultiWaves)MainActivity.ListFragments[1]).recyclerView.GetAdapter().NotifyItemRemoved(position);
                        ((FragmentMultiWaves)MainActivity.ListFragments[1]).recyclerView.GetAdapter().NotifyItemRangeChanged(position, FragmentMultiWaves.RecyclerData.Count - position);
                        break;
                }
                ;
            };
            menu.Show();
        }

     

        /// <summary>
        /// Sets up the card once per holder: seek-bar limits and defaults, then handlers for
        /// settings, play/pause, both bars, the four wave buttons and whole-card clicks. Controls
        /// are fetched by id here because the holder's properties are assigned only after this
        /// constructor returns. The handlers use the properties, which are set by the time any
        /// event fires.
        /// </summary>
        public AdapterRecyclerMultiwavesViewHolder(MainActivity context,View itemView, Action<AdapterRecyclerMultiwavesClickEventArgs> clickListener,
                            Action<AdapterRecyclerMultiwavesClickEventArgs> longClickListener) : base(itemView)
        {

            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).Min = SharedPreference.GetMinFreq();
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).Max = SharedPreference.GetMaxFreq();
            // InitConfigByPriority and Invalidate are called after Min and Max change, and before
            // the default of 440 is placed on the bar through log2lin.
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).InitConfigByPriority();
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).Invalidate();
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).SetProgress((float)FragmentMain.log2lin(440));
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).SetBubbleText((440).ToString());

            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).Max = SharedPreference.GetMaxAmp();
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).InitConfigByPriority();
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).Invalidate();
            // The starting amplitude is the smaller of the saved maximum and 80; for example, a
            // maximum of 60 starts at 60 and a maximum of 100 starts at 80.
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).SetProgress((itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).Max < 80) ? itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).Max : 80);
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).SetBubbleText(itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).Max.ToString());

            itemView.FindViewById<ImageView>(Resource.Id.Img_settings).Click += (e,s) => 
            {
                Show_menu(context, this.img_settings, this.AdapterPosition);
            };
            // Toggles the tone at the card's current position. Starting creates the thread if
            // needed, flips is_playing, shows the pause icon and signals the event. Stopping flips
            // it back, shows the play icon and resets the event, so the thread blocks before its
            // next chunk.
            itemView.FindViewById<ImageView>(Resource.Id.Img_play_pause).Click += (e,s) =>
            {
                DTORecyclerMultiwaves dto = FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition];
                if (!dto.is_playing)
                {
                    Start_Sound(dto, context);
                    dto.is_playing = !dto.is_playing;

                    Img_play_pause.SetImageResource(Resource.Drawable.ic_action_pause_button);
                    dto._manualResetEvent.Set();
                }
                else
                {
                    dto.is_playing = !dto.is_playing;

                    Img_play_pause.SetImageResource(Resource.Drawable.ic_action_play_button);
                    dto._manualResetEvent.Reset();
                }
            };

            itemView.FindViewById<BubbleSeekBar>(Resource.Id.freq).ProgressChanged += (s, e) =>
            {
                // If lin2log throws, progress stays 0, so both the bubble and the stored frequency
                // become 0.
                int progress = 0;
                try
                {progress = FragmentMain.lin2log(this.freq.Progress);}
                catch {}
                this.freq.SetBubbleText(progress.ToString());             
                FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.Freq = progress;
            };
          
            itemView.FindViewById<BubbleSeekBar>(Resource.Id.bubble_Amp).ProgressChanged += (s, e) =>
            {
                // The bar's progress is converted with FragmentMain.DB2Lin before it is stored as
                // Amp, mirroring the lin2DB conversion in OnBindViewHolder.
                FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.Amp = FragmentMain.DB2Lin(this.Amp.Progress);
            };

            // Each wave button writes its type only when it becomes checked, so the uncheck event
            // of the previously selected button changes nothing.
            itemView.FindViewById<RadioButton>(Resource.Id.Img_Saw).CheckedChange += (s,e) => 
            {
                if (((RadioButton)s).Checked)
                { FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.toneType = ToneInfo.ToneType.Saw; }
            };
            itemView.FindViewById<RadioButton>(Resource.Id.Img_Square).CheckedChange += (s,e) =>
            {
                if (((RadioButton)s).Checked)
                { FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.toneType = ToneInfo.ToneType.Square; }
            };
            itemView.FindViewById<RadioButton>(Resource.Id.Img_Sin).CheckedChange += (s, e) =>
            {
                if (((RadioButton)s).Checked)
                { FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.toneType = ToneInfo.ToneType.Sine; }
            };
            itemView.FindViewById<RadioButton>(Resource.Id.Img_Noise).CheckedChange += (s, e) =>
            {
                if (((RadioButton)s).Checked)
                {FragmentMultiWaves.RecyclerData[(int)this.AdapterPosition].toneInfo.toneType = ToneInfo.ToneType.noise;}
            };
            // Whole-card taps report the current AdapterPosition through the adapter's ItemClick
            // and ItemLongClick events.
            itemView.Click += (sender, e) => clickListener(new AdapterRecyclerMultiwavesClickEventArgs { View = itemView, Position = AdapterPosition });
            itemView.LongClick += (sender, e) => longClickListener(new AdapterRecyclerMultiwavesClickEventArgs { View = itemView, Position = AdapterPosition });

        }
    }
    public class AdapterRecyclerMultiwavesClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }
    /// <summary>
    /// Holds per-tone state shared between the UI thread and the item's playback thread: the thread
    /// reads toneInfo and waits on the event, while the UI writes both.
    /// </summary>
    public class DTORecyclerMultiwaves
    {
        /// <summary>
        /// Null until the first play; after that, later plays reuse this thread until the item is
        /// deleted.
        /// </summary>
        public Thread MainThread { get; set; }
        /// <summary>
        /// Starts signaled, so a newly started thread runs at once; Set resumes it and Reset pauses
        /// it.
        /// </summary>
        public ManualResetEvent _manualResetEvent = new ManualResetEvent(true);

        public bool is_playing = false;
        public ToneInfo toneInfo { get; set; } = new ToneInfo();
        /// <summary>
        /// The bars use this color, while the waveform view takes only its R, G and B.
        /// </summary>
        public Android.Graphics.Color color;       
    }
}
