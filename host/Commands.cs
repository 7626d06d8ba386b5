// The host's commands (DESIGN.md, "The host"): the program reads them from stdin, the tests call them.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class Commands
{
    public bool Done { get; private set; }

    // Runs one command line; returns what it prints (empty for most).
    public string Run(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Step(Frames(arg));
                return "";
            case "tap":
                var button = Find<ButtonEventHandler>(arg);
                if (button == null) return "no button " + arg;
                button.gameObject.SendMessage("OnClick");
                return "";
            case "key":
                var key = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var code = (KeyCode)Enum.Parse(typeof(KeyCode), key[0], true);
                if (Input.GetKey(code)) Engine.Step(1 / 30f); // a key held by the last command is let go before it goes down again
                Step(key.Length > 1 ? Frames(key[1]) : 1, () => Engine.HoldKey(code));
                return "";
            case "slide":
                int space = arg.LastIndexOf(' ');
                var slider = space < 0 ? null : Find<UISlider>(arg.Substring(0, space));
                if (slider == null) return "no slider " + arg;
                slider.sliderValue = float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture);
                return "";
            case "answer":
                AVMsgBox.Answer(arg == "yes" ? AVMsgBoxResponse.YES : AVMsgBoxResponse.NO);
                return "";
            case "show":
                return Show();
            case "quit":
                Done = true;
                return "";
        }
        return "unknown command " + words[0];
    }

    static int Frames(string seconds) => (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) * 30);

    // Runs frames at 30 a second until the count is done or the game quits; `before` sets each frame's input.
    static void Step(int frames, Action before = null)
    {
        for (; frames > 0 && !Engine.QuitRequested; frames--)
        {
            before?.Invoke();
            Engine.Step(1 / 30f);
        }
    }

    static IMenu Top => NMenuManager.Manager.MenuStack.Count > 0 ? NMenuManager.Manager.MenuStack.Peek() : null;

    // The menu whose object holds t, if any (no GetComponent: placeholders would grow one).
    static IMenu Owner(Transform t)
    {
        var menus = Object.FindObjectsOfType(typeof(IMenu)).Cast<IMenu>().ToArray();
        for (; t != null; t = t.parent)
            foreach (var m in menus) if (m.transform == t) return m;
        return null;
    }

    // The active widget named so (FindObjectsOfType gives active ones): the top menu's first, then one not in a hidden menu.
    static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>()
            .Where(c => c.name == name)
            .Select(c => (c, menu: Owner(c.transform)))
            .Where(x => x.menu == null || x.menu == Top || x.menu.IsPanelShowing())
            .OrderBy(x => x.menu == Top ? 0 : 1)
            .Select(x => x.c).FirstOrDefault();
    }

    static string Path(Transform t, IMenu menu) => t.parent == null || t.parent == menu?.transform ? t.name : Path(t.parent, menu) + "/" + t.name;

    static string Show()
    {
        var top = Top;
        if (top == null) return "menu: none";
        var text = new StringBuilder("menu: " + top + "\n");
        foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
        {
            var owner = Owner(label.transform);
            if (!string.IsNullOrEmpty(label.text) && (owner == top || owner == null && top.RequiresMissionPanel && label.name.StartsWith("MissionTabs")))
                text.Append((owner == top ? Path(label.transform, top) : label.name) + ": " + label.text.Replace("\n", " ") + "\n");
        }
        if (top is MenuPlay && GameData.GameState == GameState.Playing && GameData.PlayerCurrentCell is stCell cell)
        {
            // the player's cell, then those ahead as GamePlayer moves on to them: the neighbour each cell's direction points at
            text.Append("track: " + Cell(cell) + GameData.PlayerTimer.ToString(" 0.00", CultureInfo.InvariantCulture));
            while ((cell = cell.CellDirection switch { enCellDir.North => cell.NeighbourN, enCellDir.East => cell.NeighbourE, enCellDir.South => cell.NeighbourS, _ => cell.NeighbourW }) != null)
                text.Append(" > " + Cell(cell));
            text.Append('\n');
        }
        var manager = NMenuManager.Manager;
        return text.Append("coins: " + manager.CurrentCoinsLabel.text + "  gems: " + manager.CurrentGemsLabel2.text).ToString();
    }

    // A cell as the renderer shows it: its type, a corner's turn (as the renderer picks the corner's model, csGranRun.GetCornerCellRotation), its power-up.
    static string Cell(stCell c)
    {
        var turn = new object[] { c, false };
        if (c.IsCorner()) typeof(csGranRun).GetMethod("GetCornerCellRotation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Object.FindObjectOfType(typeof(csGranRun)), turn);
        return (c.IsCorner() ? "Corner(" + ((bool)turn[1] ? "left" : "right") + ")" : c.CellType.ToString()) + (c.PowerUp != null ? "(" + c.PowerUp.type + ")" : "");
    }
}
