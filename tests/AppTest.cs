using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Advance_Frequency_Generator;
using Stubs;
using Xunit;

// The app keeps its tabs, tones and threads in statics: one test at a time, each from a new start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    protected readonly string Data = NewFolder(), Audio = NewFolder();
    protected readonly StringWriter Output = new StringWriter();

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("ANDROID_DATA", Data);
        Environment.SetEnvironmentVariable("AUDIO_OUT", Audio);
        Console.SetOut(Output);
    }

    static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    /// <summary>Starts the app as a new process would: no tabs, tones or threads left from before.</summary>
    protected Device Launch()
    {
        Dispose();
        return Device.Launch(typeof(MainActivity).Assembly);
    }

    public void Dispose()
    {
        if (MainActivity.ListFragments.Count > 0)
        {
            Main.MainThread?.Abort();
            ((FragmentMultiWaves)MainActivity.ListFragments[1]).MainThread2?.Abort();
        }
        foreach (var tone in FragmentMultiWaves.RecyclerData ?? new List<DTORecyclerMultiwaves>()) tone.MainThread?.Abort();
        FragmentMultiWaves.RecyclerData = null;
        MainActivity.ListFragments.Clear();
    }

    protected static FragmentMain Main => (FragmentMain)MainActivity.ListFragments[0];
    protected static void Wait(double seconds) => Thread.Sleep(TimeSpan.FromSeconds(seconds));

    /// <summary>The audio tracks written so far, in the order they were made.</summary>
    protected string[] Tracks() =>
        Directory.GetFiles(Audio, "track-*.pcm").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f).Substring(6))).ToArray();

    /// <summary>The last whole 1/8 s block (5512 samples) written to a track.</summary>
    protected short[] LastBlock(int track = 0)
    {
        using (var f = new FileStream(Tracks()[track], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            var bytes = new byte[11024];
            f.Seek((f.Length / bytes.Length - 1) * bytes.Length, SeekOrigin.Begin);
            f.Read(bytes, 0, bytes.Length);
            var samples = new short[5512];
            Buffer.BlockCopy(bytes, 0, samples, 0, bytes.Length);
            return samples;
        }
    }

    /// <summary>The frequency of a block, from its rising zero crossings.</summary>
    protected static int Hertz(short[] block) => 8 * Enumerable.Range(1, block.Length - 1).Count(i => block[i - 1] < 0 && block[i] >= 0);
}

public static class DeviceExtensions
{
    /// <summary>The first view of a type (by name) in the screen's tree, shown or not.</summary>
    public static Android.Views.View View(this Device device, string type) =>
        device.Activity.Content.Tree().First(v => v.GetType().Name == type);
}
