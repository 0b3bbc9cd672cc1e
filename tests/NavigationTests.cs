/*
 * Checks the bottom tabs, the ads and the single-tone pager from a fresh launch. A tab change
 * hides the other tabs' views and pauses their tones, seen as their play buttons going back to the
 * idle state and their manual reset events being unset. The ad tests count printed interstitial
 * shows and banner loads, using the stub's queue of failure codes to choose how each load ends.
 */
using System.Linq;
using System.Reflection;
using Advance_Frequency_Generator;
using Android.Gms.Ads;
using Android.Views;
using Xunit;

public class NavigationTests : AppTest
{
    [Fact]
    public void Each_tab_shows_alone_and_stops_the_tones_of_the_others()
    {
        var device = Launch();
        device.Click("play_pause");
        device.Click("action_2");
        var screen = device.Screen();
        Assert.Contains("fragmultiWavesRecycler", screen);
        Assert.DoesNotContain("#play_pause", screen);
        Assert.Equal("Play", Main.play_pause.Text);
        // WaitOne(0) returns at once; false means the event is reset, which the test reads as the
        // single tone being paused.
        Assert.False(Main._manualResetEvent.WaitOne(0));

        device.Click("Img_play_pause");
        device.Click("action_1");
        Assert.False(FragmentMultiWaves.RecyclerData[0].is_playing);
        Assert.False(FragmentMultiWaves.RecyclerData[0]._manualResetEvent.WaitOne(0));
        Assert.DoesNotContain("fragmultiWavesRecycler", device.Screen());

        device.Click("play_pause");
        Assert.Equal("Playing", Main.play_pause.Text);
        Assert.True(Main._manualResetEvent.WaitOne(0));

        device.Click("action_3");
        screen = device.Screen();
        Assert.Contains("txtmaxfreq", screen);
        Assert.DoesNotContain("#play_pause", screen);
        Assert.Equal("Play", Main.play_pause.Text);
        Assert.False(Main._manualResetEvent.WaitOne(0));
        device.Click("action_2");
        Assert.Contains("image=ic_action_play_button", device.Screen());
    }

    [Fact]
    public void A_tab_change_shows_the_loaded_interstitial_and_the_same_tab_requests_a_new_one()
    {
        var device = Launch();
        var field = typeof(MainActivity).GetField("mInterstitialAd", BindingFlags.NonPublic | BindingFlags.Instance);
        device.Click("action_2");
        Assert.Single(Output.ToString().Split('\n'), l => l == "ad: interstitial shown");
        var ad = field.GetValue(device.Activity);
        // Choosing the tab already shown shows no ad but replaces mInterstitialAd with a new one,
        // which the next tab change shows.
        device.Click("action_2");
        Assert.Single(Output.ToString().Split('\n'), l => l == "ad: interstitial shown");
        Assert.NotSame(ad, field.GetValue(device.Activity));
        device.Click("action_3");
        Assert.Equal(2, Output.ToString().Split('\n').Count(l => l == "ad: interstitial shown"));
    }

    [Fact]
    public void The_banner_shows_once_loaded_and_retries_error_3_at_most_ten_times()
    {
        // Eleven error 3 codes are used up by the first load plus ten retries, and the banner
        // stays gone; a single error 2 gets no retry.
        for (int i = 0; i < 11; i++) AdView.Failures.Enqueue(3);
        var banner = (AdView)Launch().View("AdView");
        Assert.Equal(11, banner.Loads);
        Assert.Equal(ViewStates.Gone, banner.Visibility);

        AdView.Failures.Enqueue(2);
        banner = (AdView)Launch().View("AdView");
        Assert.Equal(1, banner.Loads);
        Assert.Equal(ViewStates.Gone, banner.Visibility);
    }

    [Fact]
    public void The_page_transformer_moves_scales_and_fades_the_pages_beside_the_current_one()
    {
        Launch();
        // Children 1 and 3 are the pages left and right of the current one, child 2; each side
        // page is scaled to 0.7, faded to 0.6 and shifted 384 towards the centre.
        var right = Main.pager.GetChildAt(3);
        var left = Main.pager.GetChildAt(1);
        Assert.Equal(0.7f, right.ScaleX, 3);
        Assert.Equal(0.7f, right.ScaleY, 3);
        Assert.Equal(0.6f, right.Alpha, 3);
        Assert.Equal(-384f, right.TranslationX, 3);
        Assert.Equal(384f, left.TranslationX, 3);
        Assert.Equal(1f, Main.pager.GetChildAt(2).Alpha);
    }
}
