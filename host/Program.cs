/*
 * Runs the game headless. It picks a save folder (GAME_SAVE_DIR, or else SurvivalShooter under
 * local application data), resets the engine and registers the scenes, then loads the main menu.
 * Each input line becomes one command: key and mouse presses through the button table, aiming by
 * world position, clicks and hovers on named active objects, timed waits, a random seed, or a
 * scene dump. Output is written only for show, for the quit notice after wait, and for rejected
 * lines. The hovered field carries pointer state from one hover command to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: does the engine host's part. Loads the main menu, then reads a player's commands,
// one a line, from standard input until it ends or the game quits.
public static class Program
{
    /// <summary>
    /// Short command names mapped to Input System control paths; they cover the same keys that
    /// Controls binds.
    /// </summary>
    private static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
    {
        ["w"] = "<Keyboard>/w", ["a"] = "<Keyboard>/a", ["s"] = "<Keyboard>/s", ["d"] = "<Keyboard>/d", ["e"] = "<Keyboard>/e",
        ["q"] = "<Keyboard>/q", ["space"] = "<Keyboard>/space", ["tab"] = "<Keyboard>/tab", ["escape"] = "<Keyboard>/escape",
        ["mouse0"] = "<Mouse>/leftButton", ["mouse1"] = "<Mouse>/rightButton"
    };

    /// <summary>
    /// Remembers the last hovered object, so the next hover command can send it pointer-exit first.
    /// </summary>
    private static GameObject hovered;

    public static void Main()
    {
        string saveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SurvivalShooter");
        Start(saveFolder);
        string line;
        // Quit is checked before each read, so a command that quits the game ends the loop without
        // waiting for more input.
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    public static void Start(string saveFolder)
    {
        Engine.Reset();
        Directory.CreateDirectory(saveFolder);
        Engine.PersistentDataPath = saveFolder;
        Scenes.Load();
        Engine.LoadScene(0);
    }

    public static string Command(string line)
    {
        // For example, "click Start 2" gives the argument "Start" and nth 2; with no third word,
        // or one that is not an integer, nth stays 1.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        string argument = words.Length > 1 ? words[1] : null;
        int nth = words.Length > 2 && int.TryParse(words[2], out int n) ? n : 1;
        if ((words[0] == "click" || words[0] == "hover") && Engine.FindActive("FadeSquare") != null)
        {
            // The fade square lies over the whole screen and takes the pointer while it is shown.
            return "The screen is fading: the pointer reaches nothing.\n";
        }
        switch (words[0])
        {
            case "down" when argument != null && buttons.ContainsKey(argument):
                Engine.SetButton(buttons[argument], true);
                return "";
            case "up" when argument != null && buttons.ContainsKey(argument):
                Engine.SetButton(buttons[argument], false);
                return "";
            // The button is held for exactly one engine step and then released.
            case "press" when argument != null && buttons.ContainsKey(argument):
                Engine.SetButton(buttons[argument], true);
                Engine.Step();
                Engine.SetButton(buttons[argument], false);
                return "";
            // Needs exactly "aim x y" and a main camera. The main menu scene makes no camera, so
            // aiming there is rejected as unusable.
            case "aim" when words.Length == 3 && Camera.main != null && Number(words[1], out float x) && Number(words[2], out float y):
                Engine.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
                return "";
            // Clicks only the nth active object of that name, and only if it has a Button; the
            // onClick call runs inside an engine step.
            case "click" when Engine.FindActive(argument ?? "", nth)?.GetComponent<Button>() != null:
                Engine.Step(Engine.FindActive(argument, nth).GetComponent<Button>().onClick.Invoke);
                return "";
            case "hover":
                // A hover with no name only sends exit to the previously hovered object and clears
                // it.
                Engine.Step(() => Hover(argument == null ? null : Engine.FindActive(argument, nth)));
                return "";
            case "wait" when Number(argument, out float seconds):
                Engine.Run(seconds);
                return Engine.Quit ? "The game has quit.\n" : "";
            case "seed" when int.TryParse(argument, out int seed):
                UnityEngine.Random.InitState(seed);
                return "";
            case "show":
                return $"--- scene {Engine.Scene}, frame {Engine.Frame} ---\n{Engine.Describe()}";
        }
        // Reached by unknown words and also by known commands whose guard failed, such as "down x"
        // or "wait abc".
        return $"Unknown or unusable command: {line.Trim()}\n";
    }

    private static void Hover(GameObject target)
    {
        if (hovered)
        {
            hovered.GetComponents<IPointerExitHandler>().ToList().ForEach(handler => handler.OnPointerExit(new PointerEventData()));
        }
        hovered = target;
        if (hovered)
        {
            hovered.GetComponents<IPointerEnterHandler>().ToList().ForEach(handler => handler.OnPointerEnter(new PointerEventData()));
        }
    }

    private static bool Number(string text, out float value)
    {
        // Parses with the invariant culture, so "0.5" is read the same under any locale. Infinity
        // and NaN are refused.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);
    }
}
