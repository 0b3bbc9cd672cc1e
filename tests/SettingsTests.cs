/*
 * Checks the settings tab: limits typed into its dialogs, the language menu and the privacy row. A
 * limit just outside its row's range is refused with a toast; one inside is saved and, after a
 * relaunch, bounds the sliders of both tone tabs. A language change makes a new activity in that
 * language, saves the choice for later launches, and leaves the new tabs' audio and drawing
 * working.
 */
using Advance_Frequency_Generator;
using Android.Widget;
using Com.XW.Repo;
using Stubs;
using Xunit;

public class SettingsTests : AppTest
{
    /// <summary>
    /// Each limit row opens a dialog with a code field and an OK button; this fills it and
    /// confirms.
    /// </summary>
    static void Set(Device device, string row, string value)
    {
        device.Click(row);
        device.Type("code", value);
        device.Click("OK");
    }

    [Fact]
    public void Limits_are_checked_saved_and_used_by_the_sliders_after_a_restart()
    {
        var device = Launch();
        device.Click("action_3");
        Set(device, "maxfreqlayout", "15000");
        Assert.Equal("Saved", device.LastToast);
        Assert.Equal("15000 Hz", device.Find<TextView>("txtmaxfreq").Text);
        // Each bad value is not a number or lies just past an edge of its row's range, e.g. 439
        // for the maximum frequency and 431 for the minimum.
        foreach (var (row, bad) in new[] { ("maxfreqlayout", "439"), ("maxfreqlayout", "20001"), ("maxfreqlayout", "abc"),
            ("Minfreqlayout", "0"), ("Minfreqlayout", "431"), ("maxAmplayout", "29"), ("maxAmplayout", "85") })
        {
            Set(device, row, bad);
            Assert.Equal("Value out of range", device.LastToast);
        }
        Set(device, "Minfreqlayout", "1");
        Set(device, "maxAmplayout", "60");
        Assert.Equal("1 Hz", device.Find<TextView>("txtminfreq").Text);
        Assert.Equal("60 db", device.Find<TextView>("txtmaxAmp").Text);

        device = Launch();
        Assert.Equal(15000, device.Find<BubbleSeekBar>("bubbleseek").Max);
        Assert.Equal(1, device.Find<BubbleSeekBar>("bubbleseek").Min);
        // The loudness bubble shows 60, not the launch default of 80, once the maximum is 60.
        Assert.Equal("60", device.Find<BubbleSeekBar>("bubbleseekAmp").BubbleText);
        device.Click("action_2");
        device.Click("add_multiwaves_btn");
        Assert.Equal(15000, device.Find<BubbleSeekBar>("freq", 2).Max);
        Assert.Equal(60, device.Find<BubbleSeekBar>("bubble_Amp", 2).Max);
    }

    [Fact]
    public void A_language_from_the_menu_is_saved_and_restarts_the_app_in_it()
    {
        var device = Launch();
        var first = device.Activity;
        var firstMain = Main;
        device.Click("play_pause");
        Wait(0.2);
        device.Click("action_3");
        device.Click("langlayout");
        device.Click("Arabic");
        Assert.NotSame(first, device.Activity);
        Assert.Equal("تشغيل", device.Find<Button>("play_pause").Text);
        Assert.Equal("الإعدادات", device.Find<TextView>("action_3").Text);
        Assert.Equal("ar", SharedPreference.get_lang());
        // The finished activity's audio thread ends; the new tabs play and draw their own.
        Assert.True(firstMain.MainThread.Join(1000));
        device.Click("play_pause");
        Wait(0.4);
        // The new tabs write a second audio file, track 1, beside the first activity's track.
        Assert.InRange(Hertz(LastBlock(1)), 432, 448);
        device.Click("action_2");
        Wait(0.3);
        Assert.NotEmpty(device.View("DrawMultiWaves").Drawing.Paths);

        device = Launch();
        Assert.Equal("نغمة", device.Find<TextView>("action_1").Text);
        device.Click("action_3");
        device.Click("langlayout");
        // The menu now lists English under its Arabic name.
        device.Click("الإنجليزية");
        Assert.Equal("Play", device.Find<Button>("play_pause").Text);
        var second = device.Activity;
        device.Click("action_3");
        device.Click("langlayout");
        device.Click("Arabic");
        // A second change finishes the activity it leaves.
        Assert.True(second.Finished);
    }

    [Fact]
    public void The_privacy_row_opens_its_link()
    {
        var device = Launch();
        device.Click("action_3");
        device.Click("Privacylayout");
        Assert.Equal(new[] { "https://privacy.example/tone-app-privacy-policy" }, device.Opened);
    }
}
