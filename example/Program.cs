// The start: does the host's part (Scenes.cs) on the engine stand-in, loads "Splash", then reads
// commands from standard input, one a line, and runs the frames they ask for.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Matches the engine's 0.02 s frame, so "wait 1.5" runs Math.Round(1.5 × 50) = 75 frames, and
    /// "wait 0.005" rounds 0.25 to 0 and runs none.
    /// </summary>
    private const int FRAMES_PER_SECOND = 50;

    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("Splash");
        string line;
        // Both end of input and "quit" fall through to Engine.Quit, so scripts still get
        // OnApplicationQuit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo or a frame.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // The echo comes before the command runs, so any output a command causes appears under
            // it.
            Console.WriteLine("> " + line.Trim());
            Run(words);
        }
        Engine.Quit();
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) * FRAMES_PER_SECOND); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "stick":
                // Held axes stay in Input.axes until the next stick command, because Engine.Frame
                // clears only keys and taps.
                Engine.HoldAxis("Horizontal", Number(words[1]));
                Engine.HoldAxis("Vertical", Number(words[2]));
                break;
            case "key":
                // Frame clears pressed keys and the tap at its end, so each press or tap runs
                // exactly one frame in which scripts can see it.
                Engine.PressKey(words[1]);
                Engine.Frame();
                break;
            case "tap":
                Engine.Tap(Number(words[1]), Number(words[2]));
                Engine.Frame();
                break;
            case "call":
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                {
                    Console.WriteLine("no object " + words[1]);
                }
                else if (words.Length > 3)
                {
                    // The argument is passed as a string; words after the fourth are ignored.
                    target.SendMessage(words[2], words[3]);
                }
                else
                {
                    target.SendMessage(words[2]);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: wait S, stick X Y, key NAME, tap X Y, call OBJECT METHOD [ARG], show, quit");
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale setting.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Show()
    {
        Console.WriteLine($"scene {Engine.Scene}, time {Time.time:0.00} s");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            // Blank placeholders with no sprite, disabled renderers and fully transparent ones are
            // left out, so the list shows only what would be visible.
            if (sprite != null && sprite.enabled && sprite.sprite != null && sprite.color.a > 0)
            {
                Console.WriteLine($"  {o.name} {o.transform.position} {sprite.sprite.name}");
            }
            if (o.GetComponent<Canvas>() is Canvas canvas && canvas.enabled)
            {
                Console.WriteLine($"  canvas {o.name} on");
            }
        }
    }
}
