// The start: plays Android's part for the PriteBex.Droid app. It installs the app on the stand-in
// device, launches its MainLauncher activity with the intent data given as the first argument,
// runs the main looper on this thread and passes the user's commands from standard input on to
// the device, one a line:
//   screen | tap <id-name> [<times>] | item <n> | button positive|negative|neutral | list <id-name> <position>
//   | back | wait <ms> | quit
using System;
using System.Threading;
using Android.App;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            AndroidDevice.Create(typeof(PriteBex.Droid.SplashScreen).Assembly);
            AndroidDevice.Launch(args.Length > 0 ? args[0] : null);
            new Thread(ReadCommands) { IsBackground = true, Name = "input" }.Start();
            AndroidDevice.Loop();
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        private static void ReadCommands()
        {
            AndroidDevice.WaitIdle();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (words.Length == 0)
                {
                    continue;
                }

                var argument = words.Length > 1 ? words[1] : string.Empty;
                string error = null;
                switch (words[0])
                {
                    case "screen":
                        AndroidDevice.Run(() => Console.Out.Write(AndroidDevice.Screen()));
                        break;
                    case "tap":
                        // "tap <id-name> <n>": n quick taps in a row, as one gesture of the user.
                        var taps = words.Length > 2 && int.TryParse(words[2], out var count) && count > 0 ? count : 1;
                        AndroidDevice.Run(() =>
                        {
                            for (var i = 0; i < taps && error == null; i++)
                            {
                                error = AndroidDevice.Tap(argument);
                            }
                        });
                        break;
                    case "item":
                        AndroidDevice.Run(() => error = AndroidDevice.SelectMenuItem(argument));
                        break;
                    case "button":
                        AndroidDevice.Run(() => error = AndroidDevice.PressDialogButton(argument));
                        break;
                    case "list":
                        if (words.Length < 3 || !int.TryParse(words[2], out var position))
                        {
                            error = "usage: list <id-name> <position>";
                            break;
                        }

                        AndroidDevice.Run(() => error = AndroidDevice.ClickListItem(argument, position));
                        break;
                    case "back":
                        AndroidDevice.Run(() => error = AndroidDevice.Back());
                        break;
                    case "wait":
                        if (!int.TryParse(argument, out var ms) || ms < 0)
                        {
                            error = "usage: wait <ms>";
                            break;
                        }

                        Thread.Sleep(ms);
                        AndroidDevice.WaitIdle();
                        break;
                    case "quit":
                        AndroidDevice.Quit();
                        return;
                    default:
                        error = $"unknown command: {words[0]}";
                        break;
                }

                if (error != null)
                {
                    Console.WriteLine($"[host] {error}");
                }
            }

            AndroidDevice.Quit();
        }
    }
}
