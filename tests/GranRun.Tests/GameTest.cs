using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A fresh save and a fresh engine for each test; Start() loads the host's scene.
[Collection("engine")]
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test gets its own save file in the temp folder, and Dispose deletes it, so no test sees
    /// another's saved coins or unlocks.
    /// </summary>
    protected readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "granrun-" + Guid.NewGuid() + ".txt");
    protected readonly Commands m_Commands = new Commands();

    protected GameTest()
    {
        Engine.Reset();
        Engine.SetPrefsFile(m_Prefs);
        // A fixed seed makes the stub's random numbers repeat from test to test.
        UnityEngine.Random.seed = 1;
        // A non-array list gets a new empty instance of the field's type, because the captured
        // list object would still hold what earlier tests added. Every other value is restored as
        // captured.
        foreach (var (f, v) in s_Statics) f.SetValue(null, v is System.Collections.IList && !(v is Array) ? Activator.CreateInstance(f.FieldType) : v);
        // Every public static AVInAppID on AVInAppUnity loses its OnBought handler.
        foreach (var f in typeof(AVInAppUnity).GetFields())
            if (f.GetValue(null) is AVInAppID product) product.OnBought = null;
    }

    // The run's statics as the game starts with them, and no purchase handlers: a test's scene would leave its own behind for the next.
    static readonly (FieldInfo, object)[] s_Statics = typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        .Concat(typeof(PlayerData).GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>
    /// Any dialog still open is answered NO, so no leftover YES action runs. Then the engine is
    /// reset and the save file removed.
    /// </summary>
    public void Dispose()
    {
        while (AVMsgBox.IsShowingDialog()) AVMsgBox.Answer(AVMsgBoxResponse.NO);
        Engine.Reset();
        File.Delete(m_Prefs);
    }

    /// <summary>
    /// The one-second wait lets the scene's first menu come up before a test sends commands.
    /// </summary>
    protected void Start()
    {
        Scene.Load();
        Run("wait 1");
    }

    /// <summary>
    /// Any non-empty reply fails the test. A command whose reply is expected, such as "no button
    /// X", must go through m_Commands.Run directly.
    /// </summary>
    protected void Run(string command)
    {
        Assert.Equal("", m_Commands.Run(command));
    }

    protected string Show() => m_Commands.Run("show");

    // What the game prints (dialogs, URLs, billing, analytics) while the action runs.
    protected static string Printed(Action action)
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        // Console.Out is restored even if the action throws, so later output still reaches the
        // real console.
        try { action(); } finally { Console.SetOut(old); }
        return text.ToString();
    }

    stCell m_Acted;
    int m_SinceActed;
    protected bool m_DoubleJumpGaps;

    /// <summary>
    /// This is true when going from one cell direction to the next is a left turn, e.g. North then
    /// West.
    /// </summary>
    static bool IsLeft(enCellDir from, enCellDir to) => (from, to) is (enCellDir.North, enCellDir.West) or (enCellDir.West, enCellDir.South) or (enCellDir.South, enCellDir.East) or (enCellDir.East, enCellDir.North);

    // A player's hands in a run: the key each cell asks for, pressed a quarter of the way in.
    void Dodge()
    {
        stCell c = GameData.PlayerCurrentCell;
        // The axis is set on every frame, so it drops back to 0 once the player is off a right
        // ledge.
        Engine.SetAxis("LeanRight", c.CellType == enCellType.LedgeRight ? 1 : 0);
        if (c.CellType == enCellType.LedgeLeft) Engine.HoldKey(KeyCode.Z);
        if (c == m_Acted)
        {
            // On the fourth frame after the first press (4/30 s), a jump gap gets a second up
            // press, but only when m_DoubleJumpGaps is set.
            if (++m_SinceActed == 4 && m_DoubleJumpGaps && c.CellType == enCellType.JumpGap) Engine.HoldKey(KeyCode.UpArrow);
            return;
        }
        if (GameData.PlayerTimer < 0.25f) return;
        m_Acted = c;
        m_SinceActed = 0;
        // A duck-jump cell is jumped when it holds a power-up and ducked otherwise.
        if (c.IsCorner()) Engine.HoldKey(IsLeft(c.GetNeighbour().CellDirection, c.CellDirection) ? KeyCode.LeftArrow : KeyCode.RightArrow);
        else if (c.CellType is enCellType.JumpGap or enCellType.JumpObstacle || c.PowerUp != null && c.CellType is enCellType.Run or enCellType.DuckJump) Engine.HoldKey(KeyCode.UpArrow);
        else if (c.CellType is enCellType.DuckObstacle or enCellType.DuckJump) Engine.HoldKey(KeyCode.DownArrow);
    }

    // Frames until the condition holds or the run ends; false if neither came within the time.
    protected bool Play(Func<bool> until, float seconds, bool dodge = true)
    {
        // At 30 frames a second, e.g. 5 seconds gives 150 frames of 1/30 s each.
        for (int i = 0; i < seconds * 30; i++)
        {
            // On death the condition is checked once more, so a death frame returns true only if
            // the condition holds as well.
            if (until() || GameData.GameState == GameState.Death) return until();
            if (dodge && GameData.PlayerCurrentCell != null) Dodge();
            Engine.Step(1 / 30f);
        }
        return until();
    }

    protected static IMenu Top => NMenuManager.Manager.MenuStack.Peek();

    protected static T Menu<T>() where T : IMenu => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
}
