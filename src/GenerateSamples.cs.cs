/*
 * Fills one-eighth-second buffers of 16-bit PCM samples for five wave shapes. ToneInfo keeps a
 * running buffer count, so each call continues the waveform where the last one ended. ToneInfo
 * carries the settings in (rate, frequency, linear amplitude, shape) and the result out (samples,
 * their count, next buffer index). The two overloads differ only for the custom shape: the one
 * taking FragmentMain reads its drawn path, while the other leaves the buffer untouched.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Advance_Frequency_Generator
{
    public class ToneInfo
    {
        public int SampleRate { get; set; } = 44100;
        public int Freq { get; set; } = 440;
        /// <summary>
        /// The default amplitude is the stored maximum dB capped at 80.1, converted to linear; e.g.
        /// a stored 84 gives DB2Lin(80.1) = 10115.
        /// </summary>
        public int Amp { get; set; }=FragmentMain.DB2Lin(SharedPreference.GetMaxAmp()<80.1?SharedPreference.GetMaxAmp():80.1);
         
        public ToneType toneType { get; set; } = ToneType.Sine;
        public short[] generatedSnd { get; set; }
        /// <summary>
        /// Number of buffers already generated; multiplied by the buffer length, it gives the
        /// absolute index of a buffer's first sample.
        /// </summary>
        public int LastValue { get; set; }
        public short last_saw_end { get; set; }
        public int play_lenght { get; set; }
        /// <summary>
        /// The order matches the pager pages in FragmentMain, whose CurrentItem is cast to this
        /// type.
        /// </summary>
        public enum ToneType { Saw, Square, Sine, noise, coustom }
    }
    public class GenerateSamples
    {
        /// <summary>
        /// Allocated on the first call with SampleRate/8 entries and reused afterwards; every call
        /// overwrites it and hands out the same array.
        /// </summary>
        short[] sampleData;

        public ToneInfo GenerateOscillatorSampleData(ToneInfo tone)
        {


            int sampleRate = tone.SampleRate;
            double freqOfTone = tone.Freq;

            int amp = tone.Amp;
            var samples = sampleRate / 8;
            if (sampleData == null)
            {
                sampleData = new short[samples];
            }

            // Angular step per sample in radians; 440 Hz at 44100 Hz gives about 0.0627.
            double w = 2 * System.Math.PI * freqOfTone / sampleRate;
            int ss = tone.LastValue;
            switch (tone.toneType)
            {

                case ToneInfo.ToneType.Sine:
                    for (int i = 0; i < samples; i++)
                    {
                        // i + samples*ss is the absolute sample index, so the phase carries on
                        // across buffers. Convert.ToInt16 rounds to the nearest value and throws
                        // outside the short range.
                        sampleData[i] = Convert.ToInt16(amp * System.Math.Sin(w * (i + samples * ss)));

                    }
                    tone.play_lenght = sampleData.Length;
                    break;
                case ToneInfo.ToneType.Square:

                    for (int i = 0; i < samples; i++)
                    {

                        // The sign of the sine picks +amp or −amp; a value of exactly zero gives
                        // −amp.
                        if (System.Math.Sin(w * (i + samples * ss)) > 0)
                        {
                            sampleData[i] = Convert.ToInt16(amp);
                        }
                        else
                        {
                            sampleData[i] = Convert.ToInt16(-amp);

                        }
                    }
                    tone.play_lenght = sampleData.Length;
                    break;

                case ToneInfo.ToneType.Saw:
                    for (int i = 0; i < samples; i++)
                    {
                        // One period lasts sampleRate/freq samples (100.23 at 440 Hz). The index
                        // modulo that period, divided by the period, is a ramp from 0 to 1; 2x−1
                        // turns it into −1..1 before it is scaled by amp. The (short) cast
                        // truncates rather than rounds.
                        sampleData[i] = (short)((2.0 * ((i + samples * ss) % (sampleRate / freqOfTone)) / ((double)sampleRate / freqOfTone) - 1) * amp);
                    }
                    tone.play_lenght = samples;
                    break;

                case ToneInfo.ToneType.noise:

                    Random rnd = new Random();

                    for (int i = 0; i < samples; i++)
                    {
                        // Random.Next excludes its upper bound, so values run from −amp to amp−1;
                        // a new generator is created for each buffer.
                        sampleData[i] = Convert.ToInt16(rnd.Next(-amp, amp));
                    }
                    tone.play_lenght = sampleData.Length;
                    break;
                case ToneInfo.ToneType.coustom:

                    // The custom shape leaves sampleData as it was (zeros on the very first call)
                    // and play_lenght at its previous value.
                    break;

            };

            tone.generatedSnd = sampleData;
            // Advanced after every call, including the custom case, so the next buffer continues
            // the phase.
            tone.LastValue = tone.LastValue + 1;

            return tone;

        }


        public ToneInfo GenerateOscillatorSampleData(FragmentMain frag, ToneInfo tone)
        {


            int sampleRate = tone.SampleRate;
            double freqOfTone = tone.Freq;

            int amp = tone.Amp;
            var samples = sampleRate / 8;
            if (sampleData == null)
            {
                sampleData = new short[samples];
            }

            double w = 2 * System.Math.PI * freqOfTone / sampleRate;
            int ss = tone.LastValue;
            switch (tone.toneType)
            {

                case ToneInfo.ToneType.Sine:
                    for (int i = 0; i < samples; i++)
                    {
                        sampleData[i] = Convert.ToInt16(amp * System.Math.Sin(w * (i + samples * ss)));

                    }
                    tone.play_lenght = sampleData.Length;
                    break;
                case ToneInfo.ToneType.Square:

                    for (int i = 0; i < samples; i++)
                    {

                        if (System.Math.Sin(w * (i + samples * ss)) > 0)
                        {
                            sampleData[i] = Convert.ToInt16(amp);
                        }
                        else
                        {
                            sampleData[i] = Convert.ToInt16(-amp);

                        }
                    }
                    tone.play_lenght = sampleData.Length;
                    break;

                case ToneInfo.ToneType.Saw:
                    for (int i = 0; i < samples; i++)
                    {
                        sampleData[i] = (short)((2.0 * ((i + samples * ss) % (sampleRate / freqOfTone)) / ((double)sampleRate / freqOfTone) - 1) * amp);
                    }
                    tone.play_lenght = samples;
                    break;

                case ToneInfo.ToneType.noise:

                    Random rnd = new Random();

                    for (int i = 0; i < samples; i++)
                    {
                        sampleData[i] = Convert.ToInt16(rnd.Next(-amp, amp));
                    }
                    tone.play_lenght = sampleData.Length;
                    break;
                case ToneInfo.ToneType.coustom:
                    double temp1, we;
                    // The 2π terms cancel, leaving path points per sample = Count·freq/sampleRate,
                    // rounded to 3 decimals; a 360-point path at 440 Hz and 44100 Hz gives 3.592.
                    temp1 = (((double)frag.view_draw_shape.PathArray.Count / (2.0 * System.Math.PI)) * freqOfTone * 2.0 * System.Math.PI) / sampleRate;
                    temp1 = System.Math.Round(temp1, 3);
                    for (int i = 0; i < samples; i++)
                    {
                        // The absolute sample index times the step is wrapped to the path length
                        // and truncated to an index. Each path value is then divided by half the
                        // view height and scaled by amp.
                        we = ((i + samples * ss) * temp1) % frag.view_draw_shape.PathArray.Count;
                        sampleData[i] = (Convert.ToInt16(frag.view_draw_shape.PathArray[(int)we] / ((int)frag.view_draw_shape.Height / 2) * amp));
                      }
                    tone.play_lenght = sampleData.Length;
                    break;

            };

            tone.generatedSnd = sampleData;
            tone.LastValue = tone.LastValue + 1;

            return tone;

        }

    }
}
