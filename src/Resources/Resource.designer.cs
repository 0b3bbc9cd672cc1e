// Resource ids of the files under Resources/, numbered as aapt numbers them: one block per kind.
namespace Advance_Frequency_Generator
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int divider = 0x7f020000;
            public const int ic_action_pause_button = 0x7f020001;
            public const int ic_action_play_button = 0x7f020002;
            public const int icon = 0x7f020003;
        }
        public partial class Layout
        {
            public const int activity_main = 0x7f030000;
            public const int alert_management_freq = 0x7f030001;
            public const int card_recycler_multiwaves = 0x7f030002;
            public const int dg_recycler_text_input_frquency = 0x7f030003;
            public const int fragMultiwaves = 0x7f030004;
            public const int item_pager_card_type = 0x7f030005;
            public const int Main = 0x7f030006;
            public const int popup_color_picker = 0x7f030007;
            public const int seetings = 0x7f030008;
        }
        public partial class String
        {
            public const int add_tone = 0x7f050000;
            public const int alert_management_about = 0x7f050001;
            public const int alert_management_cancel_button = 0x7f050002;
            public const int alert_management_maxAmPLimit = 0x7f050003;
            public const int alert_management_maxFreqLimit = 0x7f050004;
            public const int alert_management_minFreqLimit = 0x7f050005;
            public const int alert_management_ok_button = 0x7f050006;
            public const int app_name = 0x7f050007;
            public const int Arabic = 0x7f050008;
            public const int Btn_Cancle = 0x7f050009;
            public const int Btn_save = 0x7f05000a;
            public const int cancel = 0x7f05000b;
            public const int delete = 0x7f05000c;
            public const int English = 0x7f05000d;
            public const int Errorfreq = 0x7f05000e;
            public const int frequency = 0x7f05000f;
            public const int Jusenumber = 0x7f050010;
            public const int message_frag_multiwaves_tone_count = 0x7f050011;
            public const int new_update = 0x7f050012;
            public const int Play = 0x7f050013;
            public const int play = 0x7f050014;
            public const int Playing = 0x7f050015;
            public const int saved = 0x7f050016;
            public const int tab_multi_waves = 0x7f050017;
            public const int tab_settings = 0x7f050018;
            public const int tab_tone = 0x7f050019;
            public const int Txt_Choose_Frquency = 0x7f05001a;
            public const int Txt_ColorPicker_Title = 0x7f05001b;
            public const int Txt_enter_Number = 0x7f05001c;
            public const int Txt_Out_Of_Range = 0x7f05001d;
            public const int update = 0x7f05001e;
            public const int version_url = 0x7f05001f;
        }
        public partial class Style
        {
            public const int AlertDialogTheme = 0x7f060000;
            public const int AppTheme = 0x7f060001;
            public const int AppTheme_Dialog = 0x7f060002;
        }
        public partial class Id
        {
            public const int action_1 = 0x7f070000;
            public const int action_2 = 0x7f070001;
            public const int action_3 = 0x7f070002;
            public const int add_multiwaves_btn = 0x7f070003;
            public const int adView = 0x7f070004;
            public const int bubble_Amp = 0x7f070005;
            public const int bubble_layout = 0x7f070006;
            public const int bubbleseek = 0x7f070007;
            public const int bubbleseekAmp = 0x7f070008;
            public const int code = 0x7f070009;
            public const int Coustom = 0x7f07000a;
            public const int draw_shap_layout = 0x7f07000b;
            public const int drawview = 0x7f07000c;
            public const int et_freqs = 0x7f07000d;
            public const int fragmultiWavesRecycler = 0x7f07000e;
            public const int frameLayout = 0x7f07000f;
            public const int freq = 0x7f070010;
            public const int Img_Noise = 0x7f070011;
            public const int Img_play_pause = 0x7f070012;
            public const int Img_Saw = 0x7f070013;
            public const int Img_settings = 0x7f070014;
            public const int Img_Sin = 0x7f070015;
            public const int Img_Square = 0x7f070016;
            public const int item_lang_ar = 0x7f070017;
            public const int item_lang_en = 0x7f070018;
            public const int langlayout = 0x7f070019;
            public const int linear_courve_shape_fragMultiwaves = 0x7f07001a;
            public const int maxAmplayout = 0x7f07001b;
            public const int maxfreqlayout = 0x7f07001c;
            public const int Minfreqlayout = 0x7f07001d;
            public const int navigation = 0x7f07001e;
            public const int Noise = 0x7f07001f;
            public const int pager = 0x7f070020;
            public const int picker = 0x7f070021;
            public const int play_pause = 0x7f070022;
            public const int Privacylayout = 0x7f070023;
            public const int Saw = 0x7f070024;
            public const int Sine = 0x7f070025;
            public const int Square = 0x7f070026;
            public const int text_content = 0x7f070027;
            public const int textFreq = 0x7f070028;
            public const int Txt_sett_ColorPicker = 0x7f070029;
            public const int Txt_sett_Delete = 0x7f07002a;
            public const int Txt_sett_Frquency = 0x7f07002b;
            public const int txtlang = 0x7f07002c;
            public const int txtmaxAmp = 0x7f07002d;
            public const int txtmaxfreq = 0x7f07002e;
            public const int txtminfreq = 0x7f07002f;
        }
        public partial class Menu
        {
            public const int menu_lang = 0x7f080000;
            public const int Multi_waves_Recycler_Popup_list = 0x7f080001;
            public const int navigation = 0x7f080002;
        }
    }
}
