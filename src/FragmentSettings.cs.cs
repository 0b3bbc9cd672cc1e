/*
 * Builds the settings screen. Three tappable rows edit the stored maximum frequency, minimum
 * frequency and maximum amplitude, a fourth row picks the language, and a fifth opens the privacy
 * page in an external viewer. Each limit row opens the same single-field dialog with its own hint,
 * parses the text, checks its range, stores it through SharedPreference, refreshes the row's label
 * and shows a toast; text that is out of range or cannot be parsed only shows the Errorfreq toast.
 * FragmentMain reads these values for its slider bounds when its view is created, and lin2log and
 * log2lin read the frequency limits on every call.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace Advance_Frequency_Generator
{
    public class FragmentSettings : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Activity used for inflating, dialogs, toasts and the restart. It is supplied by the
        /// constructor because OnCreateView depends on it.
        /// </summary>
        MainActivity context;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public FragmentSettings(MainActivity context)
        {
            this.context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                           Bundle savedInstanceState)
        {
            View view = context.LayoutInflater.Inflate(Resource.Layout.seetings, container, false);
            LinearLayout maxfreqlayout = view.FindViewById<LinearLayout>(Resource.Id.maxfreqlayout);
            LinearLayout maxAmplayout = view.FindViewById<LinearLayout>(Resource.Id.maxAmplayout);
            LinearLayout LayoutMinfreq = view.FindViewById<LinearLayout>(Resource.Id.Minfreqlayout);
            LinearLayout layoutLang = view.FindViewById<LinearLayout>(Resource.Id.langlayout);
            LinearLayout layoutPrivacy = view.FindViewById<LinearLayout>(Resource.Id.Privacylayout);

            TextView txtmaxfreq = view.FindViewById<TextView>(Resource.Id.txtmaxfreq);
            TextView txtminfreq = view.FindViewById<TextView>(Resource.Id.txtminfreq);
            TextView txtmaxAmp = view.FindViewById<TextView>(Resource.Id.txtmaxAmp);
            TextView txtlang = view.FindViewById<TextView>(Resource.Id.txtlang);

            // The labels show the stored values at creation, and each dialog updates its own label
            // after a successful save.
            txtmaxfreq.Text = SharedPreference.GetMaxFreq() + " Hz";
            txtminfreq.Text = SharedPreference.GetMinFreq() + " Hz";
            txtmaxAmp.Text = SharedPreference.GetMaxAmp() + " db";

            maxfreqlayout.Click += delegate
 {
     using (var builder = new AlertDialog.Builder(context, Resource.Style.AppTheme_Dialog))
     {
         builder.SetTitle(Resources.GetString(Resource.String.alert_management_maxFreqLimit));

                    //set_view
                    View layout = LayoutInflater.Inflate(Resource.Layout.alert_management_freq, null);
         EditText code = layout.FindViewById<EditText>(Resource.Id.code);
         code.Hint = "440 ~ 20000 Hz";
                    builder.SetView(layout);
         builder.SetPositiveButton(Resources.GetString(Resource.String.alert_management_ok_button), (s, a) =>
         {
             try
             {
                 // Accepts 440–20000 Hz, which also keeps FragmentMain's fixed starting frequency
                 // of 440 inside the slider range. int.Parse runs up to three times on the same
                 // text; empty text, non-numeric text or a number too large for an int throws and
                 // goes to the catch block.
                 if (int.Parse(code.Text) <= 20000 && int.Parse(code.Text) >= 440)
                 {
                     SharedPreference.SetMaxFreq(int.Parse(code.Text));
                     txtmaxfreq.Text = SharedPreference.GetMaxFreq() + " Hz";
                     Toast.MakeText(context, context.GetString(Resource.String.saved), ToastLength.Short).Show();
                 }
                 else
                 {
                     Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();
                 }
             }
             catch (Exception)
             {
                 // Text that cannot be parsed shows the same message as an out-of-range value.
                 Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();

             }



         });
         // Cancel has no action, so the dialog just closes.
         builder.SetNegativeButton(Resources.GetString(Resource.String.alert_management_cancel_button), (s, a) =>
         {


         });
         builder.Show();
     }
 };
            LayoutMinfreq.Click += delegate
            {
                using (var builder = new AlertDialog.Builder(context, Resource.Style.AppTheme_Dialog))
                {
                    builder.SetTitle(Resources.GetString(Resource.String.alert_management_minFreqLimit));

                    //set_view
                    View layout = LayoutInflater.Inflate(Resource.Layout.alert_management_freq, null);
                    EditText code = layout.FindViewById<EditText>(Resource.Id.code);
                    // Limited to 1–430, so the minimum stays below the 440 floor for the maximum,
                    // and the gap the log mapping needs is kept; the log mapping divides by it.
                    code.Hint = "1 ~ 430 Hz";
                    builder.SetView(layout);
                    builder.SetPositiveButton(Resources.GetString(Resource.String.alert_management_ok_button), (s, a) =>
                    {
                        try
                        {
                            // Example: 20 passes and is stored, while 0 or 431 shows Errorfreq and
                            // leaves the stored value as it was.
                            if (int.Parse(code.Text) >= 1 && int.Parse(code.Text) <= 430)
                            {
                                SharedPreference.SetMinFreq(int.Parse(code.Text));
                                txtminfreq.Text = SharedPreference.GetMinFreq()+ " Hz";
                          Toast.MakeText(context, context.GetString(Resource.String.saved), ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();
                            }
                        }
                        catch (Exception)
                        {
                            Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();

                        }



                    });
                    builder.SetNegativeButton(Resources.GetString(Resource.String.alert_management_cancel_button), (s, a) =>
                    {


                    });
                    builder.Show();
                }
            };
            maxAmplayout.Click += delegate
            {
                using (var builder = new AlertDialog.Builder(context, Resource.Style.AppTheme_Dialog))
                {
                    builder.SetTitle(Resources.GetString(Resource.String.alert_management_maxAmPLimit));

                    //set_view
                    View layout = LayoutInflater.Inflate(Resource.Layout.alert_management_freq, null);
                    EditText code = layout.FindViewById<EditText>(Resource.Id.code);
                    code.Hint = "30 ~ 84 db";
                    builder.SetView(layout);
                    builder.SetPositiveButton(Resources.GetString(Resource.String.alert_management_ok_button), (s, a) =>
                    {
                        try
                        {
                            // Accepts 30–84 dB. DB2Lin turns 84 into 15849 and 30 into 32, so the
                            // largest allowed amplitude still fits a 16-bit sample. FragmentMain
                            // starts its amplitude at 80 dB or at this maximum when lower, and
                            // ToneInfo caps its default at 80.1 dB.
                            if (int.Parse(code.Text) >= 30 && int.Parse(code.Text) <= 84)
                            {
                                SharedPreference.SetMaxAmp(int.Parse(code.Text));
                                txtmaxAmp.Text = SharedPreference.GetMaxAmp() + " db";
                          Toast.MakeText(context, context.GetString(Resource.String.saved), ToastLength.Short).Show();
                            }
                            else
                            {
                                // An out-of-range amplitude reuses the frequency error string.
                                Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();
                            }
                        }
                        catch (Exception)
                        {
                            Toast.MakeText(context, context.GetString(Resource.String.Errorfreq), ToastLength.Long).Show();

                        }



                    });
                    builder.SetNegativeButton(Resources.GetString(Resource.String.alert_management_cancel_button), (s, a) =>
                    {


                    });
                    builder.Show();
                }
            };
            layoutLang.Click += delegate
            {

                // The popup is anchored to the language row and built from menu_lang.
                PopupMenu popup = new PopupMenu(context, layoutLang);
                popup.Inflate(Resource.Menu.menu_lang);
                popup.MenuItemClick += (s1, arg1) =>
                {


                    // Each matched item updates the label and stores a language code.
                    switch (arg1.Item.ItemId)
                    {
                        case (Resource.Id.item_lang_en):
                            txtlang.Text = GetString(Resource.String.English);
                            SharedPreference.set_lang("en");

                            break;

                        case (Resource.Id.item_lang_ar):

                            txtlang.Text = GetString(Resource.String.Arabic);
                            SharedPreference.set_lang("ar");

                            break;
                    }
                    //for restart MainActivity
                    Intent intent = new Intent(context ,typeof (MainActivity));
                    // NewTask with ClearTop, followed by Finish on the current activity, brings up
                    // a fresh MainActivity. This runs after any menu item, including one the
                    // switch does not match.
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    StartActivity(intent);
                    context.Finish();

                };

                popup.Show();

            };

            layoutPrivacy.Click += delegate
            {
                string url = "https://privacy.example/tone-app-privacy-policy";
                // ActionView hands the address to whichever installed app handles it.
                Intent i = new Intent(Intent.ActionView);
                i.SetData(Android.Net.Uri.Parse(url));
                StartActivity(i);

            };


            return view;

        }
    }
}
