// The host's part: loads a screen (PlayerStaging or Game), runs its frames and reads typed
// commands, one a line, as a player's clicks and touches would reach the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every simulated frame advances the scripts by a thirtieth of a second. Commands that change
    /// something run one such frame afterwards, so the scripts react before the next command is
    /// read.
    /// </summary>
    private const float frame = 1f / 30f;
    /// <summary>
    /// Holds the objects that press sent OnPress true, in order. Release sends each of them OnPress
    /// false and empties the list, and loading a screen empties it too.
    /// </summary>
    private static List<GameObject> pressed = new List<GameObject>();

    public static void Main(string[] args)
    {
        string screen = args.Length > 0 ? args[0] : "PlayerStaging";
        // Persistent data goes to a persistent folder under the working directory, made before the
        // first screen loads so that saves there can be written.
        Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Any level name other than Game builds PlayerStaging. Held presses and touches are
        // dropped so that a new screen never starts with a finger down.
        Application.loader = level =>
        {
            if (level == "Game") Scenes.Game(); else Scenes.PlayerStaging();
            pressed.Clear();
            Input.touches.Clear();
        };
        Application.loader(screen);
        run(new[] { "wait", "0.5" });
        Console.WriteLine(screen + " is loaded. Commands: click, call, wait, show, touch, press, release, scroll, mouse, prefs.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits on whitespace but keeps a double-quoted run as one word without its quotes,
            // so show "Main Camera" gives the two words show and Main Camera.
            string[] words = System.Text.RegularExpressions.Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            if (words.Length == 0) continue;
            try
            {
                run(words);
            }
            catch (Exception e)
            {
                // A failing command prints the innermost exception's message, so a method called
                // through reflection shows the script's own error, and the loop goes on.
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
        }
    }

    private static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static GameObject find(string path)
    {
        // Throws instead of returning null, so a wrong path stops the command with a readable
        // message.
        return GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);
    }

    private static void run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                find(words[1]).SendMessage("OnClick");
                Host.Frame(frame);
                break;
            case "call":
                // A dash in place of the object means a static method on the type named by the
                // third word, looked up in the Game assembly. Otherwise that component on the
                // object is the target. Words from the fifth on are the arguments.
                call(words[1] == "-" ? null : find(words[1]).GetComponent(words[2]) ?? throw new ArgumentException("no " + words[2]), Type.GetType(words[2] + ", Game"), words[3], words.Skip(4).ToArray());
                Host.Frame(frame);
                break;
            case "wait":
                // The small margin keeps float drift from adding a frame, so wait 0.5 runs exactly
                // fifteen frames.
                for (float t = 0; t < number(words[1]) - 0.0001f; t += frame)
                {
                    Host.Frame(frame);
                    System.Threading.Thread.Sleep((int)(frame * 1000));
                }
                break;
            case "show":
                show(find(words[1]));
                break;
            case "touch":
                UICamera.hoveredObject = GameObject.Find("UI Root");
                touch(words.Skip(1).Select(number).ToArray());
                break;
            case "press":
                pressed.Add(find(words[1]));
                UICamera.hoveredObject = pressed.Last();
                pressed.Last().SendMessage("OnPress", true);
                // The finger goes to the given x and y only when both are present; otherwise it
                // goes to the middle of the screen.
                touch(words.Length > 3 ? number(words[2]) : Screen.width / 2, words.Length > 3 ? number(words[3]) : Screen.height / 2);
                break;
            case "release":
                // Touches are cleared before OnPress false and the frame, so no finger is held
                // when the scripts see the release.
                Input.touches.Clear();
                foreach (GameObject go in pressed) go.SendMessage("OnPress", false);
                pressed.Clear();
                Host.Frame(frame);
                break;
            case "scroll":
                find(words[1]).GetComponent<UIPanel>().clipOffset.y = number(words[2]);
                Host.Frame(frame);
                break;
            case "mouse":
                // Holds button 0 and Fire1 with the given mouse movement for one frame, then runs
                // a second frame with everything released.
                Input.mouseButtons[0] = true;
                Input.buttons.Add("Fire1");
                Input.axes["Mouse X"] = number(words[1]);
                Input.axes["Mouse Y"] = number(words[2]);
                Host.Frame(frame);
                Input.mouseButtons[0] = false;
                Input.buttons.Clear();
                Input.axes.Clear();
                Host.Frame(frame);
                break;
            case "prefs":
                foreach (string pref in PlayerPrefs.Lines()) Console.WriteLine(pref);
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>Holds fingers at these screen points (x, y pairs) for a frame: a new finger begins, a held one moves.</summary>
    public static void touch(params float[] xy)
    {
        // Each finger takes two numbers, and an odd last number is ignored. A finger counts as
        // held when an earlier touch still sits at its index. For example, touch 100 200 then
        // touch 110 200 gives Began with delta 0, then Moved with delta (10, 0).
        for (int finger = 0; finger < xy.Length / 2; finger++)
        {
            Vector2 at = new Vector2(xy[2 * finger], xy[2 * finger + 1]);
            bool held = Input.touches.Count > finger;
            Touch touch = new Touch { position = at, deltaPosition = held ? at - Input.touches[finger].position : new Vector2(0, 0), phase = held ? TouchPhase.Moved : TouchPhase.Began };
            if (held) Input.touches[finger] = touch; else Input.touches.Add(touch);
        }
        Host.Frame(frame);
    }

    /// <summary>Calls a public method as a button's wired handler would (a static one without a target); a coroutine is started.</summary>
    public static void call(Component target, Type type, string methodName, string[] args)
    {
        // Picks the first public method of that name whose parameters need exactly as many words
        // as were given, a Vector3 counting as three; a (Vector3, int) method takes four.
        MethodInfo method = (target == null ? type : target.GetType()).GetMethods().First(m => m.Name == methodName && m.GetParameters().Sum(p => p.ParameterType == typeof(Vector3) ? 3 : 1) == args.Length);
        int next = 0;
        object[] values = method.GetParameters().Select(p =>
        {
            if (p.ParameterType == typeof(Vector3)) return (object)new Vector3(number(args[next++]), number(args[next++]), number(args[next++]));
            string word = args[next++];
            // The word null gives null, enum values are parsed by name, and everything else is
            // converted with invariant culture.
            if (word == "null") return null;
            if (p.ParameterType.IsEnum) return Enum.Parse(p.ParameterType, word);
            return Convert.ChangeType(word, p.ParameterType, CultureInfo.InvariantCulture);
        }).ToArray();
        object result = method.Invoke(target, values);
        // An IEnumerator result is started as a coroutine on the target, which must then be a
        // MonoBehaviour; any other non-null result is printed.
        if (result is System.Collections.IEnumerator) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
        else if (result != null) Console.WriteLine(result);
    }

    private static void show(GameObject go)
    {
        // Prints one line: name, active flag, position and scale, then the details of each UI
        // component the object has.
        Console.Write(go.name + (go.activeSelf ? " active" : " inactive") + " position " + go.transform.position + " scale " + go.transform.localScale);
        if (go.GetComponent<UIRect>() != null) Console.Write(" alpha " + go.GetComponent<UIRect>().alpha.ToString("0.##"));
        if (go.GetComponent<UILabel>() != null) Console.Write(" text \"" + go.GetComponent<UILabel>().text + "\" width " + go.GetComponent<UILabel>().width);
        if (go.GetComponent<UISprite>() != null) Console.Write(" sprite " + go.GetComponent<UISprite>().spriteName + " depth " + go.GetComponent<UISprite>().depth);
        if (go.GetComponent<UIButton>() != null) Console.Write(go.GetComponent<UIButton>().isEnabled ? " enabled" : " disabled");
        if (go.GetComponent<UIProgressBar>() != null) Console.Write(" value " + go.GetComponent<UIProgressBar>().value);
        if (go.GetComponent<Camera>() != null) Console.Write(" size " + go.GetComponent<Camera>().orthographicSize);
        Console.WriteLine();
    }
}
