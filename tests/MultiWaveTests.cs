/*
 * Drives the multi-wave tab as a user would and checks the static list of row tones behind it.
 * Each test opens the tab from a fresh launch, works rows by view id and row number, then reads
 * the shared RecyclerData, the state the widget stubs record, or the audio files the playing rows
 * write. Row numbers given to Click, Slide and Find count from 1, while Tone counts from 0, so row
 * 2 on screen is Tone(1). Timing rests on Wait being long enough for the audio threads to write
 * whole 1/8 s blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Advance_Frequency_Generator;
using Com.XW.Repo;
using LarsWerkman.HoloColorPicker;
using Stubs;
using Xunit;

public class MultiWaveTests : AppTest
{
    static DTORecyclerMultiwaves Tone(int row) => FragmentMultiWaves.RecyclerData[row];

    Device Open()
    {
        var device = Launch();
        device.Click("action_2");
        return device;
    }

    /// <summary>
    /// A row is counted by its play button's line in the screen dump, so the count follows what is
    /// shown rather than RecyclerData.
    /// </summary>
    static int Rows(Device device) => device.Screen().Split('\n').Count(l => l.Contains("#Img_play_pause"));

    [Fact]
    public void The_list_starts_with_one_sine_at_440_and_add_stops_at_six()
    {
        var device = Open();
        Assert.Equal(1, Rows(device));
        Assert.Equal(440, Tone(0).toneInfo.Freq);
        Assert.Equal(ToneInfo.ToneType.Sine, Tone(0).toneInfo.toneType);
        Assert.Equal(255, Tone(0).color.A);
        for (int i = 2; i <= 6; i++)
        {
            device.Click("add_multiwaves_btn");
            Assert.Equal(i, Rows(device));
        }
        // A seventh add is refused with a toast and the list stays at six rows.
        device.Click("add_multiwaves_btn");
        Assert.Equal(6, Rows(device));
        Assert.Equal("At most six tones", device.LastToast);
    }

    [Fact]
    public void Each_row_plays_on_its_own_track_and_its_controls_change_that_tone_only()
    {
        var device = Open();
        device.Click("add_multiwaves_btn");
        device.Click("Img_play_pause", 1);
        device.Click("Img_play_pause", 2);
        Assert.Equal(2, device.Screen().Split('\n').Count(l => l.Contains("image=ic_action_pause_button")));
        Assert.NotSame(Tone(0).MainThread, Tone(1).MainThread);

        device.Click("Img_Saw", 2);
        device.Slide("freq", FragmentMain.log2lin(1000), 2);
        device.Slide("bubble_Amp", 60, 2);
        Assert.Equal("1000", device.Find<BubbleSeekBar>("freq", 2).BubbleText);
        Assert.Equal(ToneInfo.ToneType.Sine, Tone(0).toneInfo.toneType);
        Wait(0.4);
        Assert.Equal(2, Tracks().Length);
        // Track 0 belongs to the row started first: 440 Hz gives 55 rising crossings in a 1/8 s
        // block, 55 × 8 = 440, and the range allows one crossing either way.
        Assert.InRange(Hertz(LastBlock(0)), 432, 448);
        var saw = LastBlock(1);
        // A 1000 Hz saw drops once per period, 125 times in 1/8 s; its peak near 1000 is 60 dB, as
        // 10^(60/20) = 1000.
        Assert.InRange(Enumerable.Range(1, saw.Length - 1).Count(i => saw[i] < saw[i - 1]), 124, 126);
        Assert.InRange(saw.Max(), 980, 1000);

        device.Click("Img_play_pause", 1);
        Assert.Contains("image=ic_action_play_button", device.Screen());
        Wait(0.3);
        // A paused row's thread writes nothing more, so its file keeps its length across the
        // second wait.
        var paused = new FileInfo(Tracks()[0]).Length;
        Wait(0.3);
        Assert.Equal(paused, new FileInfo(Tracks()[0]).Length);
    }

    [Fact]
    public void The_row_menu_sets_a_typed_frequency_and_refuses_bad_input()
    {
        var device = Open();
        device.Click("Img_settings");
        device.Click("Frequency");
        device.Type("et_freqs", "1000");
        device.Click("Save");
        Assert.Equal(1000, Tone(0).toneInfo.Freq);
        Assert.Equal("1000", device.Find<BubbleSeekBar>("freq").BubbleText);
        foreach (var (text, toast) in new[] { ("20001", "Frequency out of range"), ("x", "Enter a number") })
        {
            device.Click("Img_settings");
            device.Click("Frequency");
            device.Type("et_freqs", text);
            device.Click("Save");
            Assert.Equal(toast, device.LastToast);
            Assert.Equal(1000, Tone(0).toneInfo.Freq);
        }
    }

    [Fact]
    public void The_colour_picker_opens_on_the_row_colour_and_save_gives_the_row_the_picked_one()
    {
        var device = Open();
        device.Click("Img_settings");
        device.Click("Colour");
        Assert.Equal((int)Tone(0).color, device.Find<ColorPicker>("picker").OldCenterColor);
        // The expected colour is hue 90° on the stub wheel: red 128, green 255, blue 0, which is
        // 0xFF80FF00.
        device.Touch("picker", 150, 0);
        device.Click("Save");
        Assert.Equal(unchecked((int)0xFF80FF00), (int)Tone(0).color);
        Assert.Equal(unchecked((int)0xFF80FF00), device.Find<BubbleSeekBar>("freq").BubbleColor);
        Assert.Equal(unchecked((int)0xFF80FF00), device.Find<BubbleSeekBar>("bubble_Amp").SecondTrackColor);
        device.Click("Img_play_pause");
        Wait(0.3);
        var paint = device.View("DrawMultiWaves").Drawing.Paths.Single().paint;
        // The preview paints with the row colour at alpha 0x82, which is 130.
        Assert.Equal(unchecked((int)0x8280FF00), (int)paint.Color);
    }

    [Fact]
    public void Delete_aborts_the_row_thread_and_the_other_rows_keep_playing_and_answering()
    {
        var device = Open();
        device.Click("add_multiwaves_btn");
        device.Click("Img_play_pause", 1);
        device.Click("Img_play_pause", 2);
        var deleted = Tone(0).MainThread;
        var kept = Tone(1);
        device.Click("Img_settings", 1);
        device.Click("Delete");
        Assert.Equal(1, Rows(device));
        Assert.Same(kept, Tone(0));
        // Join returning true means the deleted row's thread ended within a second.
        Assert.True(deleted.Join(1000));

        device.Click("Img_Square");
        Assert.Equal(ToneInfo.ToneType.Square, kept.toneInfo.toneType);
        Wait(0.4);
        // The kept row writes track 1, as it was started second, and its square holds ±10000;
        // track 0, the deleted row's, stops growing.
        Assert.All(LastBlock(1), v => Assert.Equal(10000, Math.Abs((int)v)));
        var length = new FileInfo(Tracks()[0]).Length;
        Wait(0.3);
        Assert.Equal(length, new FileInfo(Tracks()[0]).Length);
    }

    [Fact]
    public void The_preview_draws_each_playing_tone_in_its_colour()
    {
        var device = Open();
        device.Click("add_multiwaves_btn");
        device.Click("add_multiwaves_btn");
        device.Click("Img_play_pause", 1);
        device.Click("Img_play_pause", 3);
        Wait(0.4);
        var paths = device.View("DrawMultiWaves").Drawing.Paths;
        // The middle row is not playing, so its path is a single point, while each playing row
        // draws 481 points.
        Assert.Equal(new[] { 481, 1, 481 }, paths.Select(p => p.path.Points.Count));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(130, paths[i].paint.Color.A);
            Assert.Equal(Tone(i).color.G, paths[i].paint.Color.G);
        }
    }
}
