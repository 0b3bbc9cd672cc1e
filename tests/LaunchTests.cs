/*
 * Checks that a fresh launch shows the single-tone tab with its default controls, matched against
 * lines of the screen dump.
 */
using Xunit;

public class LaunchTests : AppTest
{
    [Fact]
    public void Launch_shows_the_single_tone_tab_with_its_defaults()
    {
        var screen = Launch().Screen();
        // Each entry is a whole dump line: the view class, then #id, then its text, state or
        // drawing details.
        foreach (var line in new[] { "TextView #action_1 \"Tone\"", "TextView #action_2 \"Multi waves\"", "TextView #action_3 \"Settings\"",
            "TextView #text_content \"Sine\"", "AppCompatRadioButton #Sine checked", "BubbleSeekBar #bubbleseek \"440\"",
            "BubbleSeekBar #bubbleseekAmp \"80\" progress=80", "Button #play_pause \"Play\"", "DrawWaveInTouch path 101 points y 5.2..214.8", "AdView #adView" })
            Assert.Contains(line, screen);
        Assert.DoesNotContain("fragmultiWavesRecycler", screen);
        Assert.DoesNotContain("txtmaxfreq", screen);
    }
}
