// The phone's part: launches the app, then passes on the commands read from standard input, one a
// line: click WHAT [N], type NAME TEXT, slide NAME VALUE [N], touch NAME X,Y [X,Y ...],
// push KEY=VALUE ..., token, wait SECONDS, screen.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Stubs;

class Program
{
    static void Main()
    {
        var device = Device.Launch(typeof(Advance_Frequency_Generator.MainActivity).Assembly);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Func<int, int> n = i => words.Length > i ? int.Parse(words[i]) : 1;
            try
            {
                switch (words[0])
                {
                    case "click": device.Click(words[1], n(2)); break;
                    case "type": device.Type(words[1], string.Join(" ", words.Skip(2))); break;
                    case "slide": device.Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), n(3)); break;
                    case "touch": device.Touch(words[1], words.Skip(2).SelectMany(p => p.Split(',')).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()); break;
                    case "push": device.Push(words.Skip(1).Select(w => w.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])); break;
                    case "token": device.RefreshToken(); break;
                    case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture))); break;
                    case "screen": Console.Write(device.Screen()); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine(e.Message);
            }
        }
        // The app's audio and preview threads never end by themselves.
        Environment.Exit(0);
    }
}
