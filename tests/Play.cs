using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test as the program starts: a fresh engine with the example's scenes and prefabs and
// fresh save data, then drives it as the program's commands do.
public abstract class Play : IDisposable
{
    private readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        Engine.PlayerPrefsFile = prefs;
        // This must come after PlayerPrefsFile is set, so the save data is read again from the new
        // empty file.
        Restart();
        Scenes.Register();
        // Output is captured only from here on, so logs from the engine reset are not in it.
        Console.SetOut(output);
    }

    /// <summary>
    /// Each test gets its own temporary prefs file, and it is removed here.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    /// <summary>As a new start of the app: the save data is read again from PlayerPrefs.</summary>
    protected static void Restart() =>
        typeof(SaveDataManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    protected static void Wait(float seconds)
    {
        // Fifty frames make a simulated second, so Wait(1.6f) runs 80 frames and Wait(0.02f) runs
        // one.
        for (int i = (int)Math.Round(seconds * 50); i > 0; i--)
        {
            Engine.Frame();
        }
    }

    protected static void Stage(int level)
    {
        Scoring.level = level;
        Engine.LoadScene("FirstGUIScene");
        // Five frames let the stage scene build before the test looks at it.
        Wait(0.1f);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string SpriteOf(string name) => Find(name).GetComponent<SpriteRenderer>().sprite?.name;

    protected static bool On(string canvas) => Find(canvas).GetComponent<Canvas>().enabled;

    /// <summary>
    /// Cells are 0.8 units apart, and rows grow downward. For example, Cell(5, 1) is (0.8, -4.0).
    /// </summary>
    protected static Vector3 Cell(int row, int column) => new Vector3(0.8f * column, -0.8f * row, 0);

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
    {
        Assert.InRange(actual.x, expected.x - within, expected.x + within);
        Assert.InRange(actual.y, expected.y - within, expected.y + within);
    }

    /// <summary>Holds the stick along the cells given (row, column), turning at each as a player would.</summary>
    protected static void Walk(params (int row, int column)[] route)
    {
        float early = 0;
        for (int i = 1; i < route.Length; i++)
        {
            // The row difference is reversed because a higher row number is lower on screen, while
            // a positive Vertical axis moves up.
            int dx = Math.Sign(route[i].column - route[i - 1].column), dy = Math.Sign(route[i - 1].row - route[i].row);
            int cells = Math.Abs(route[i].column - route[i - 1].column) + Math.Abs(route[i].row - route[i - 1].row);
            Engine.HoldAxis("Horizontal", dx);
            Engine.HoldAxis("Vertical", dy);
            // A turn is when the next leg is at right angles to this one, so the dot product of
            // the two directions is zero.
            bool turn = i + 1 < route.Length && (route[i + 1].column - route[i].column) * dx + (route[i].row - route[i + 1].row) * dy == 0;
            // Each leg takes 0.5 s per cell. Before a turn the stick is released 0.2 s early and
            // those 0.2 s are added to the next leg. Otherwise it is held 0.2 s longer so the hero
            // stops against the brick. For example, (5,1) to (3,1) and then a turn gives 2 × 0.5 −
            // 0.2 = 0.8 s.
            Wait(cells * 0.5f + early + (turn ? -0.2f : 0.2f));
            early = turn ? 0.2f : 0;
        }
        Engine.HoldAxis("Horizontal", 0);
        Engine.HoldAxis("Vertical", 0);
    }

    /// <summary>Stage 1's hero from its spawn to the key, back, and on to the treasure.</summary>
    protected static readonly (int, int)[] ToKey = { (5, 1), (3, 1), (3, 3), (5, 3), (5, 7), (1, 7), (1, 9) };
    protected static readonly (int, int)[] KeyToTreasure = { (1, 9), (1, 7), (3, 7), (3, 9), (7, 9), (7, 7), (9, 7), (9, 8) };
}
