/*
 * Checks the single-tone tab by playing it and reading the audio file its one thread writes. Each
 * check takes the last whole 1/8 s block and measures it: rising zero crossings times 8 give the
 * frequency, the peak gives the loudness (80 dB is a peak of 10000, 60 dB one of 1000), and
 * counted drops give the saw's periods. The drawing checks compare the shown path or PathArray
 * with the chosen or drawn wave.
 */
using System;
using System.IO;
using System.Linq;
using Advance_Frequency_Generator;
using Android.Widget;
using Com.XW.Repo;
using Xunit;

public class SingleToneTests : AppTest
{
    [Fact]
    public void Play_starts_the_one_audio_thread_pause_stops_it_and_play_resumes_it()
    {
        var device = Launch();
        device.Click("play_pause");
        Assert.Equal("Playing", device.Find<Button>("play_pause").Text);
        Wait(0.5);
        var block = LastBlock();
        Assert.InRange(block.Max(), 9990, 10000);
        Assert.InRange(Hertz(block), 432, 448);
        var thread = Main.MainThread;

        device.Click("play_pause");
        Assert.Equal("Play", device.Find<Button>("play_pause").Text);
        Wait(0.3);
        var paused = new FileInfo(Tracks()[0]).Length;
        Wait(0.3);
        Assert.Equal(paused, new FileInfo(Tracks()[0]).Length);
        // Audio is written in whole 11024-byte blocks, 5512 samples of 2 bytes each, so a paused
        // file ends on a block edge.
        Assert.Equal(0, paused % 11024);

        device.Click("play_pause");
        Wait(0.3);
        Assert.True(new FileInfo(Tracks()[0]).Length > paused);
        Assert.Single(Tracks());
        // Resuming reuses the same thread and file instead of starting new ones.
        Assert.Same(thread, Main.MainThread);
    }

    [Fact]
    public void Wave_buttons_and_a_pager_swipe_choose_the_wave_and_reset_the_drawing()
    {
        var device = Launch();
        device.Click("play_pause");
        device.Click("Square");
        Wait(0.4);
        Assert.All(LastBlock(), v => Assert.Equal(10000, Math.Abs((int)v)));
        // Each point of the drawn square has a magnitude of 220 / 2.1, about 104.76.
        Assert.All(Main.view_draw_shape.PathArray, v => Assert.Equal(220 / 2.1, Math.Abs(v), 3));

        device.Click("Saw");
        Wait(0.4);
        var saw = LastBlock();
        // A 440 Hz saw drops 55 times in 1/8 s, and the range allows one drop either way.
        Assert.InRange(Enumerable.Range(1, saw.Length - 1).Count(i => saw[i] < saw[i - 1]), 54, 56);
        Assert.True(Main.view_draw_shape.PathArray[49] > Main.view_draw_shape.PathArray[10]);

        // A left swipe across the pager moves to page 1, which plays a square again.
        device.Touch("pager", 400, 50, 100, 50);
        Assert.Equal(1, Main.pager.CurrentItem);
        Wait(0.4);
        Assert.All(LastBlock(), v => Assert.Equal(10000, Math.Abs((int)v)));

        device.Click("Noise");
        Wait(0.4);
        Assert.True(Hertz(LastBlock()) > 5000);
    }

    [Fact]
    public void The_frequency_slider_moves_on_the_log_scale_and_the_tone_follows()
    {
        var device = Launch();
        device.Slide("bubbleseek", FragmentMain.log2lin(1000));
        Assert.Equal("1000", device.Find<BubbleSeekBar>("bubbleseek").BubbleText);
        device.Click("play_pause");
        Wait(0.4);
        // At 1000 Hz a block has 125 rising crossings, 125 × 8 = 1000, and the range allows one
        // either way.
        Assert.InRange(Hertz(LastBlock()), 992, 1008);
        // Slide 0 is the slider's left end, the 20 Hz minimum.
        device.Slide("bubbleseek", 0);
        Assert.Equal("20", device.Find<BubbleSeekBar>("bubbleseek").BubbleText);
    }

    [Fact]
    public void Slider_ends_are_exactly_the_set_minimum_and_maximum()
    {
        Launch();
        SharedPreference.SetMinFreq(430);
        // With the minimum at 430 the mapping still lands exactly on both ends and round-trips
        // with no drift.
        Assert.Equal(430, FragmentMain.lin2log(430));
        Assert.Equal(20000, FragmentMain.lin2log(20000));
        Assert.Equal(430, FragmentMain.lin2log(FragmentMain.log2lin(430)));
    }

    [Fact]
    public void Typed_frequency_moves_the_slider_into_range_and_refuses_bad_input()
    {
        var device = Launch();
        device.Click("textFreq");
        device.Type("code", "1000");
        device.Click("OK");
        Assert.Equal(1000, Main.frequincy);
        Assert.Equal("1000", device.Find<BubbleSeekBar>("bubbleseek").BubbleText);

        // A tap on the slider opens the same frequency dialog as a tap on the text.
        device.Touch("bubbleseek", 100, 24);
        device.Type("code", "5");
        device.Click("OK");
        // 5 is below the minimum and is raised to 20, while -1 and 30000 below are refused.
        Assert.Equal(20, Main.frequincy);

        foreach (var (text, toast) in new[] { ("30000", "Value out of range"), ("-1", "Value out of range"), ("abc", "Use numbers only") })
        {
            device.Click("textFreq");
            device.Type("code", text);
            device.Click("OK");
            Assert.Equal(toast, device.LastToast);
            Assert.Equal(20, Main.frequincy);
        }
    }

    [Fact]
    public void The_loudness_slider_sets_the_peak_in_decibels()
    {
        var device = Launch();
        device.Slide("bubbleseekAmp", 60);
        Assert.Equal("60", device.Find<BubbleSeekBar>("bubbleseekAmp").BubbleText);
        device.Click("play_pause");
        Wait(0.4);
        Assert.InRange(LastBlock().Max(), 995, 1000);
    }

    [Fact]
    public void The_live_wave_draws_the_block_being_played()
    {
        var device = Launch();
        device.Click("play_pause");
        Wait(0.4);
        device.Click("play_pause");
        Wait(0.3);
        var block = LastBlock();
        var path = device.View("DrawShape").Drawing.Paths.Single().path.Points;
        Assert.Equal(481, path.Count);
        // Point 0 is the path's start, so point i + 1 holds sample i, scaled by 75 / 16500 and
        // flipped about y 75.
        for (int i = 0; i < 480; i++) Assert.Equal(75 - block[i] / 16500f * 75, path[i + 1].Y, 2);
    }

    [Fact]
    public void A_drawn_wave_turns_to_custom_and_plays_the_drawn_shape()
    {
        var device = Launch();
        device.Touch("drawview", 10, 20, 120, 20, 245, 20);
        // The drag at height 20 sets points 1 to 50 to 90, and the wave switches to the custom
        // page, 4.
        Assert.All(Main.view_draw_shape.PathArray.Skip(1).Take(50), v => Assert.Equal(90, v));
        Assert.NotEqual(90, Main.view_draw_shape.PathArray[51]);
        Assert.Equal(4, Main.pager.CurrentItem);
        Assert.True(device.Find<RadioButton>("Coustom").Checked);
        Assert.False(device.Find<RadioButton>("Sine").Checked);

        device.Click("play_pause");
        Wait(0.4);
        var block = LastBlock();
        // About half of each period holds the drawn level, 8182, and the drawn shape repeats at
        // 440 Hz.
        Assert.InRange(block.Count(v => v == 8182), 2400, 2800);
        Assert.InRange(Hertz(block), 432, 448);
    }
}
