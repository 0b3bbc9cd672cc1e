using Android.App;
using Android.Content;
using Android.Preferences;

namespace Advance_Frequency_Generator
{
    /// <summary>
    /// The user's settings, kept in the default shared preferences. The defaults are the widest
    /// ranges the settings screen allows, and "" for the language keeps the system's.
    /// </summary>
    public static class SharedPreference
    {
        static ISharedPreferences Preferences => PreferenceManager.GetDefaultSharedPreferences(Application.Context);

        public static int GetMaxFreq() { return Preferences.GetInt("max_freq", 20000); }
        public static void SetMaxFreq(int value) { Preferences.Edit().PutInt("max_freq", value).Apply(); }
        public static int GetMinFreq() { return Preferences.GetInt("min_freq", 20); }
        public static void SetMinFreq(int value) { Preferences.Edit().PutInt("min_freq", value).Apply(); }
        public static int GetMaxAmp() { return Preferences.GetInt("max_amp", 84); }
        public static void SetMaxAmp(int value) { Preferences.Edit().PutInt("max_amp", value).Apply(); }
        public static string get_lang() { return Preferences.GetString("lang", ""); }
        public static void set_lang(string lang) { Preferences.Edit().PutString("lang", lang).Apply(); }
    }
}
