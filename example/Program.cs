using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the engine's input and screen: starts GameManager in the built scene, then takes
/// one command a line (`X Y` taps a cell, a button's name clicks it, `quit` ends) and prints what the
/// shown panels hold.
/// </summary>
public static class Program
{
    static UISystem ui;

    public static void Main()
    {
        Scene.Build().SendMessage("Start");
        ui = GameManager.instance.UI;
        Print();

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (Run(line.Trim()))
            {
                Print();
            }
            else
            {
                Console.WriteLine("Unknown command: " + line);
            }
        }
    }

    static bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int x, y;
        if (words.Length == 2 && int.TryParse(words[0], out x) && int.TryParse(words[1], out y)
            && x >= 0 && x < 7 && y >= 0 && y < 7 && ui.HGamePanel.gameObject.activeSelf)
        {
            GameManager.instance.GetGameCtrl().GetGridObjs()[x + y * 7].Btn.onClick.Invoke();
            return true;
        }

        Button button = ShownFields<Button>().FirstOrDefault(shown => shown.gameObject.name == command);
        if (button == null) return false;
        button.onClick.Invoke();
        return true;
    }

    static IEnumerable<PanelObj> ShownPanels()
    {
        PanelObj[] panels = { ui.HStartPanel, ui.HGamePanel, ui.HSettlePanel, ui.HMakesurePanel };
        return panels.Where(panel => panel.gameObject.activeSelf);
    }

    /// <summary>
    /// The panel's fields of type T, in the order they are declared.
    /// </summary>
    static IEnumerable<T> Fields<T>(PanelObj panel)
    {
        return panel.GetType().GetFields().Where(field => field.FieldType == typeof(T)).Select(field => (T)field.GetValue(panel));
    }

    static IEnumerable<T> ShownFields<T>()
    {
        return ShownPanels().SelectMany(Fields<T>);
    }

    /// <summary>
    /// Rich-text tags are dropped, as the screen would render them.
    /// </summary>
    static void Print()
    {
        foreach (PanelObj panel in ShownPanels())
        {
            IEnumerable<string> texts = Fields<Text>(panel).Select(text => Regex.Replace(text.text, "<[^>]*>", ""));
            Console.WriteLine(panel.gameObject.name + ": " + string.Join(" | ", texts));
        }

        if (ui.HGamePanel.gameObject.activeSelf)
        {
            GridObj[] cells = GameManager.instance.GetGameCtrl().GetGridObjs();
            for (int row = 0; row < 7; row++)
            {
                Console.WriteLine(string.Join(" ", cells.Skip(row * 7).Take(7).Select(cell => cell.ScoreTxt.enabled ? cell.ScoreTxt.text : ".")));
            }
        }

        Console.WriteLine("buttons: " + string.Join(" ", ShownFields<Button>().Select(button => button.gameObject.name)));
    }
}
