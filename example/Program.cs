// Plays the scenes from typed commands and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Fixes the culture so number parsing and the "0.00" formats use a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // An optional integer first argument seeds Random, so the same seed and commands give the
        // same run; int.Parse throws on anything else.
        if (args.Length > 0)
            UnityEngine.Random.InitState(int.Parse(args[0]));
        Scenes.Register();
        Engine.Load("Main Menu");
        // One step runs the menu objects' Start before the first screen is printed, at time 0.02
        // s.
        Engine.Step();
        Console.WriteLine(Screen());
        string line;
        // The loop ends when a script calls Application.Quit or when input runs out.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Scene loads happen at the end of a step, so a different name after the command means
            // the command loaded a scene.
            string scene = Engine.Scene;
            string error = Command(words);
            // A new scene's objects start in the frame after it loads.
            if (Engine.Scene != scene)
                Engine.Step();
            Console.WriteLine(error ?? Screen());
        }
    }

    // "<seconds> [Fire1] [Horizontal=<v>] [Vertical=<v>]", "press <key>" or "click <label>";
    // returns an error, or null when the command ran.
    static string Command(string[] words)
    {
        if (words[0] == "press")
        {
            // The key must name a KeyCode; presses are cleared at the end of the step below, so
            // this one lasts that single frame.
            if (words.Length != 2 || !Enum.TryParse(words[1], out KeyCode key))
                return "error: press takes one key, such as R";
            Input.keysPressed.Add(key);
            Engine.Step();
            return null;
        }
        if (words[0] == "click")
        {
            // The label is the remaining words joined by single spaces, so "click Start Normal
            // Mode" finds that button; a disabled button still counts as found.
            if (!Scenes.Click(string.Join(" ", words.Skip(1))))
                return "error: no button '" + string.Join(" ", words.Skip(1)) + "' here";
            Engine.Step();
            return null;
        }
        // A time such as 1.5 becomes round(1.5 / 0.02) = 75 frames in Engine.Run.
        if (!float.TryParse(words[0], out float seconds) || seconds < 0)
            return "error: unknown command '" + string.Join(" ", words) + "'";
        // Inputs named here are held for every frame of the run and cleared after it.
        foreach (string word in words.Skip(1))
        {
            string[] axis = word.Split('=');
            if (word == "Fire1")
                Input.buttonsHeld.Add(word);
            else if (axis.Length == 2 && (axis[0] == "Horizontal" || axis[0] == "Vertical") && float.TryParse(axis[1], out float value))
                Input.axes[axis[0]] = value;
            else
                return "error: '" + word + "' is not Fire1, Horizontal=<v> or Vertical=<v>";
        }
        Engine.Run(seconds);
        Input.buttonsHeld.Clear();
        Input.axes.Clear();
        return null;
    }

    public static string Screen()
    {
        string screen = "== " + Engine.Scene + ", " + Time.time.ToString("0.00") + " s\n";
        // Only enabled GUITexts that hold some text are listed, with newlines flattened so the
        // list stays on one line.
        var texts = Engine.Objects.Select(o => o.GetComponent<GUIText>()).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text));
        screen += "texts: " + string.Join(" | ", texts.Select(t => t.text.Replace("\n", " "))) + "\n";
        // Buttons exist only while the main menu is loaded, because Game empties the dictionary.
        if (Scenes.buttons.Count > 0)
        {
            var shown = Scenes.buttons.Where(b => b.Value.button.enabled && (b.Value.prompt == null || b.Value.prompt.enabled));
            // "Yes" stands on the quit prompt, so its canvas tells whether the prompt is open.
            screen += "buttons: " + string.Join(", ", shown.Select(b => b.Key)) + "; quit prompt " + (Scenes.buttons["Yes"].prompt.enabled ? "open" : "closed");
            return screen;
        }
        AudioSource music = GameObject.FindWithTag("GameController")?.GetComponent<AudioSource>();
        screen += "music: " + (music != null && music.isPlaying ? music.clip.name : "none") + "\n";
        GameObject player = GameObject.FindWithTag("Player");
        screen += player == null ? "player: gone\n" : "player: (" + player.transform.position.x.ToString("0.00") + ", " + player.transform.position.y.ToString("0.00") + ") level " + player.GetComponent<PlayerController>().GetPlayerLevel() + "\n";
        // Tagged objects are counted per tag in tag order, printed as "Enemy A 3, Player 1".
        var tags = Engine.Objects.Where(o => o.tag != "Untagged").GroupBy(o => o.tag).OrderBy(g => g.Key);
        return screen + "objects: " + string.Join(", ", tags.Select(g => g.Key + " " + g.Count()));
    }
}
