// Stand-in for Xamarin.Android's Android.Graphics (and its Drawables and Shapes) and Android.Media:
// colours, paints, paths and a canvas that records what is drawn, and an AudioTrack that plays in
// real time and can write its samples to $AUDIO_OUT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public static Color GreenYellow => new Color(unchecked((int)0xFFADFF2F));
        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);

        /// <summary>#RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            // Only the hex forms are read; Android's ParseColor also accepts colour names such as
            // "red" and throws IllegalArgumentException on bad input, where this throws from
            // Convert.
            var value = Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
        }

        public static explicit operator int(Color color) => color.argb;
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke }
        public enum Join { Miter, Round }
        public enum Cap { Butt, Round }
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Join StrokeJoin { get; set; }
        public Cap StrokeCap { get; set; }
        internal Style PaintStyle;
        public void SetStyle(Style style) => PaintStyle = style;
        public void SetARGB(int a, int r, int g, int b) => Color = Color.Argb(a, r, g, b);

        public void Set(Paint src)
        {
            Color = src.Color; AntiAlias = src.AntiAlias; StrokeWidth = src.StrokeWidth;
            StrokeJoin = src.StrokeJoin; StrokeCap = src.StrokeCap; PaintStyle = src.PaintStyle;
        }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly List<PointF> Points = new List<PointF>();
        /// <summary>
        /// MoveTo only adds a point, as LineTo does, so no new contour starts, unlike Android.
        /// </summary>
        public void MoveTo(float x, float y) => Points.Add(new PointF(x, y));
        public void LineTo(float x, float y) => Points.Add(new PointF(x, y));
    }

    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; }
        public float Y { get; }
    }

    /// <summary>Records the paths drawn on it, with their paints.</summary>
    public class Canvas : Java.Lang.Object
    {
        internal readonly List<(Path path, Paint paint)> Paths = new List<(Path, Paint)>();
        public void DrawPath(Path path, Paint paint) => Paths.Add((path, paint));
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object { }

    public class PathShape : Shape
    {
        /// <summary>
        /// stdWidth and stdHeight are ignored.
        /// </summary>
        public PathShape(Path path, float stdWidth, float stdHeight) { Path = path; }
        internal Path Path { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string Name;
        internal int[] Bounds;
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new[] { left, top, right, bottom };
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape shape) { Shape = shape; }
        internal Shapes.Shape Shape { get; }
        public Paint Paint { get; } = new Paint();
    }
}

namespace Android.Media
{
    public enum Stream { Music = 3 }
    public enum ChannelOut { Mono = 4 }
    public enum Encoding { Pcm16bit = 2 }
    public enum AudioTrackMode { Static = 0, Stream = 1 }
    public enum PlayState { Stopped = 1, Playing = 3 }
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }

    /// <summary>Write takes as long as its samples play; with $AUDIO_OUT set they are appended
    /// there to track-N.pcm as 16-bit little-endian mono PCM.</summary>
    public class AudioTrack : Java.Lang.Object
    {
        static int tracks;
        readonly int number, sampleRate;

        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
        {
            number = Interlocked.Increment(ref tracks);
            sampleRate = sampleRateInHz;
        }

        public PlayState PlayState { get; private set; } = PlayState.Stopped;
        public void Play() => PlayState = PlayState.Playing;
        public void Release() => PlayState = PlayState.Stopped;

        public int Write(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            var folder = Environment.GetEnvironmentVariable("AUDIO_OUT");
            if (!string.IsNullOrEmpty(folder))
            {
                var bytes = new byte[sizeInShorts * 2];
                Buffer.BlockCopy(audioData, offsetInShorts * 2, bytes, 0, bytes.Length);
                using (var f = new FileStream(System.IO.Path.Combine(folder, "track-" + number + ".pcm"), FileMode.Append))
                    f.Write(bytes, 0, bytes.Length);
            }
            // Write blocks for the samples' whole playing time, while Android's streaming write
            // returns once they fit in its buffer.
            Thread.Sleep(sizeInShorts * 1000 / sampleRate);
            return sizeInShorts;
        }
    }
}
