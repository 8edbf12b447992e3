/*
 * Starts the game host, then runs one command per line of standard input. The loop ends when input
 * ends, on quit, or when the engine asks to quit, and each of these paths calls GameHost.Quit.
 * Each line is split at its first space into command and argument. When GameHost reports a
 * failure, the loop prints a line starting with "> ".
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: builds the first scene and reads commands (tap PATH, type PATH TEXT, drag PATH DX DY, release PATH, key KEY, push JSON, wait SECONDS, screen, quit) from standard input.
public static class Program
{
    public static int Main()
    {
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            // Example: "type Login/Name Bob Smith" gives command "type" and argument "Login/Name
            // Bob Smith".
            string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "": break;
                case "tap": if (!GameHost.Tap(arg)) Console.WriteLine("> nothing shown at " + arg); break;
                case "type":
                    // The path ends at the next space and the rest is the text, so a path can't
                    // contain spaces but the text can: path "Login/Name", text "Bob Smith".
                    int split = arg.IndexOf(' ');
                    if (split < 0 || !GameHost.Type(arg.Substring(0, split), arg.Substring(split + 1))) Console.WriteLine("> no input field at " + arg);
                    break;
                case "drag":
                    // Only the last two tokens are the deltas, so the path may contain spaces:
                    // "Main Menu/Stick 10 -5" gives path "Main Menu/Stick" and delta (10, -5). The
                    // invariant culture makes the decimal point a dot.
                    var parts = arg.Split(' ');
                    if (parts.Length < 3 || !GameHost.Drag(string.Join(" ", parts, 0, parts.Length - 2),
                        new Vector2(float.Parse(parts[^2], CultureInfo.InvariantCulture), float.Parse(parts[^1], CultureInfo.InvariantCulture))))
                        Console.WriteLine("> nothing shown at " + arg);
                    break;
                case "release": if (!GameHost.Release(arg)) Console.WriteLine("> no finger down at " + arg); break;
                case "push": if (!GameHost.Push(arg)) Console.WriteLine("> no push receiver yet"); break;
                case "key": if (!GameHost.Key(arg)) Console.WriteLine("> no key named " + arg); break;
                case "wait": GameHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "screen": Console.Write(GameHost.Screen()); break;
                case "quit": GameHost.Quit(); return 0;
                default: Console.WriteLine("> commands: tap PATH, type PATH TEXT, drag PATH DX DY, release PATH, key KEY, push JSON, wait SECONDS, screen, quit"); break;
            }
            // Checked after every command, so a quit that the game itself requests also ends the
            // loop.
            if (EngineHost.QuitRequested) break;
        }
        GameHost.Quit();
        return 0;
    }
}
