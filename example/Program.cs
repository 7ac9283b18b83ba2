/*
 * Drives the game from a text script. It hooks the engine log, registers the scenes, loads the
 * start scene, runs a tenth of a second and prints a report. Each later input line becomes one
 * command applied through Do, followed by another tenth of a second and a fresh report. Engine log
 * messages and failed commands both collect in Log, which Report prints and then empties, so a
 * message appears only in the report that follows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: loads the first scene, then delivers each line of standard input as the
/// engine's input and physics would, runs some frames and shows what the player sees.
/// </summary>
public static class Program
{
    /// <summary>
    /// Filled by the log hook and by failed commands; Report drains it.
    /// </summary>
    private static readonly List<string> Log = new List<string>();

    public static void Main()
    {
        // The stand-in also writes the log to the console; here it is shown with each report.
        var output = Console.Out;
        // Both streams are silenced so that only the saved writer prints to the transcript.
        Console.SetOut(TextWriter.Null);
        Console.SetError(TextWriter.Null);
        // A message whose type isn't plain Log gets its type as a prefix, e.g. "Warning: ...".
        // Newlines become spaces so each message stays on one report line.
        Application.logMessageReceived += (text, stackTrace, type) =>
            Log.Add((type == LogType.Log ? "" : type + ": ") + text.Replace("\n", " "));

        // The scenes must be registered before the first load looks one up by name.
        Scenes.RegisterAll();
        Host.LoadFirstScene("0_Start");
        Host.Run(0.1f);
        output.WriteLine(Report());
        string line;
        // QuitRequested is checked before reading, so a quit from inside the game ends the loop
        // without taking more input; end of input ends it too.
        while (!Host.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # produce neither an echo nor a report.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            output.WriteLine("> " + line);
            // The line splits into at most two parts: "axis Horizontal 1" gives "axis" and
            // "Horizontal 1", and Do splits the second part again.
            var words = line.Split(' ', 2);
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Do(words[0], words.Length > 1 ? words[1] : "");
                Host.Run(0.1f);
            }
            catch (Exception e)
            {
                // An unknown command, key or unparsable number is logged instead of ending the
                // run, and the report still follows.
                Log.Add($"{e.GetType().Name}: {e.Message}");
            }
            output.WriteLine(Report());
        }
    }

    /// <summary>
    /// Each case imitates one engine input or physics message. The caller then runs a tenth of a
    /// second.
    /// </summary>
    private static void Do(string command, string argument)
    {
        switch (command)
        {
            case "enter":
                Contact(argument, "OnTriggerEnter2D", collider => collider);
                break;
            case "leave":
                Contact(argument, "OnTriggerExit2D", collider => collider);
                break;
            // A collision message carries a Collision2D built around the other collider, while
            // trigger messages carry the collider itself.
            case "hit":
                Contact(argument, "OnCollisionEnter2D", collider => new Collision2D(collider));
                break;
            case "key":
                // An unknown key name makes Enum.Parse throw, and Main logs it.
                Input.PressKey(Enum.Parse<KeyCode>(argument));
                break;
            case "press":
                CrossPlatformInputManager.SetButtonDown(argument);
                // The button goes down and up with one frame between, so code polling
                // GetButtonDown sees the press during that frame.
                Host.Frame();
                CrossPlatformInputManager.SetButtonUp(argument);
                break;
            case "axis":
                var words = argument.Split(' ');
                CrossPlatformInputManager.SetAxis(words[0], float.Parse(words[1]));
                break;
            case "click":
                // This calls the button's listeners directly, with no pointer event involved.
                Find<Button>(argument).onClick.Invoke();
                break;
            case "wait":
                // This adds game time on top of the tenth of a second Main runs after every
                // command.
                Host.Run(float.Parse(argument));
                break;
            default:
                // Any other command throws, and Main logs this usage text.
                throw new ArgumentException("commands: enter, leave, hit NAME; key KEY; press BUTTON; "
                    + "axis NAME VALUE; click BUTTON; wait SECONDS; quit");
        }
    }

    /// <summary>
    /// The player and the object named (its collider, or its first child's) both get the message.
    /// </summary>
    private static void Contact(string name, string message, Func<Collider2D, object> argument)
    {
        // The player is found by the tag Scenes.Level gives it. For the target, Unity's bool
        // conversion skips objects that have no collider on themselves or their children.
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Collider2D>();
        // Only an object that can be touched: a held item's HUD image shares its name.
        var target = Object.FindObjectsOfType<Transform>().Where(t => t.name == name)
            .Select(t => t.GetComponentInChildren<Collider2D>()).FirstOrDefault(collider => collider)
            ?? throw new ArgumentException("nothing active is named " + name);
        // The target is messaged first, with the player's collider; then the player gets the
        // target's collider, so both sides see the contact.
        target.SendMessage(message, argument(player));
        player.SendMessage(message, argument(target));
    }

    private static T Find<T>(string name) where T : Component
    {
        // FindObjectsOfType skips inactive objects, so a hidden button can't be found. The first
        // match by name wins.
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name)
            ?? throw new ArgumentException("nothing active is named " + name);
    }

    /// <summary>
    /// Builds one header line with the scene and, in a level, the HUD's values. Indented lines
    /// follow for open speech bubbles, a visible title, the active buttons and the log.
    /// </summary>
    private static string Report()
    {
        var lines = new List<string> { $"[{SceneManager.GetActiveScene().name}]" };
        var gm = GameManager.Instance;
        if (gm)
        {
            // Values are read from the HUD as the player sees them. Coins come from the text, and
            // hearts and food are counts of visible icons. Viruses are counted as icons while
            // UIVirus is active; otherwise the count text is shown.
            lines[0] += $" day {gm.CurrentDay}, coins {gm.UICoins.text}, hearts {Shown(gm.UIHealth)}, "
                + $"food {Shown(gm.UISatiation)}, viruses "
                + (gm.UIVirus.activeSelf ? Shown(gm.UIVirus).ToString() : "to heal " + gm.UIVirusCountText.text)
                + $", items {Inventory.Instance.Describe()}";
        }
        foreach (var talker in Object.FindObjectsOfType<CharacterTalkingBehavior>())
        {
            // The check is activeInHierarchy, so a bubble under an inactive parent is not
            // reported.
            if (talker.SpeechBubble.activeInHierarchy)
            {
                var text = talker.SpeechBubble.GetComponentInChildren<Text>().text;
                lines.Add($"  {talker.Name}: \"{text.Replace("\n", " ")}\"");
            }
        }
        var title = Object.FindObjectOfType<HouseLevelTextLoader>();
        // The title is listed only while its TargetAlpha is above zero.
        if (title && title.GetComponent<Text>().TargetAlpha > 0)
        {
            lines.Add($"  title: {title.GetComponent<Text>().text}");
        }
        var buttons = Object.FindObjectsOfType<Button>().Select(b => b.name).ToArray();
        if (buttons.Length > 0)
        {
            // A zero timeScale is reported as paused.
            lines.Add((Time.timeScale == 0 ? "  paused, buttons: " : "  buttons: ") + string.Join(" ", buttons));
        }
        lines.AddRange(Log.Select(l => "  log: " + l));
        Log.Clear();
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Counts the active children of the bar. For example, a heart bar with six icons, four of them
    /// active, gives 4.
    /// </summary>
    private static int Shown(GameObject bar)
    {
        var count = 0;
        for (var i = 0; i < bar.transform.childCount; i++)
        {
            count += bar.transform.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        return count;
    }
}
