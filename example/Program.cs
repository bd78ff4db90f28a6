/*
 * The start: a console host that does the engine's part. It registers the scenes and prefabs,
 * loads LevelsScene, then runs commands, one a line, from a file argument or standard input,
 * 1/30 s a frame:
 *   wait S | load SCENE | key Escape | click NAME | call NAME METHOD [ARG]
 *   press X Y | drag X Y | release | move NAME X Y | show [NAME]
 * Over a level menu, drag and release move its pages as a finger does.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game without a window. Start registers the scenes and loads the first menu, then Main
/// reads script lines and hands each one to Execute. Execute turns a line into fed input, a direct
/// call or a printout, and advances the engine by frames. The static dragged field is the only
/// state kept between commands: Drag sets it when a drag starts over a level menu, and release ends
/// that menu's drag and clears it. Show and Describe print the active object tree, adding a state
/// to an object's line only when it differs from the default.
/// </summary>
public static class GameHost
{
    /// <summary>The level menu that the finger drags, from its begin-drag trigger to the release.</summary>
    static ScrollMenu dragged;

    public static void Main(string[] args)
    {
        Start();
        // A file argument replaces standard input, and only the first argument is read.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so a script can
            // carry notes.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                // A failing command is reported and the loop goes on with the next line, so one
                // bad command does not stop the script.
                Execute(line);
            }
            catch (Exception e)
            {
                // Invoke in Call wraps a method's exception in a TargetInvocationException, so the
                // inner message is printed when there is one. A missing argument shows up here as
                // an index out of range.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start()
    {
        // Scenes must be registered before the first load, because LoadScene finds the scene's
        // builder by name.
        Scenes.Register();
        Engine.LoadScene("LevelsScene");
    }

    /// <summary>
    /// Invariant culture keeps the dot as the decimal sign, so "0.5" reads as a half whatever the
    /// machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        // A failed lookup becomes an error that Main prints, instead of a null reference later on.
        GameObject go = Engine.Named(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    public static void Execute(string line)
    {
        // Runs of spaces count as one separator, so "wait  0.5" reads the same as "wait 0.5".
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "wait": Engine.Run(F(a[1])); break;
            case "load": SceneManagerLoad(a[1]); break;
            case "key":
                // The key name must match a KeyCode member exactly. One frame is then stepped so
                // the key is fed to a frame.
                Input.FeedKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
                Engine.Step();
                break;
            case "click": Click(Find(a[1])); break;
            // Words after the method name are joined again with single spaces, so "call Panel Say
            // hi there" passes "hi there" as one argument.
            case "call": Call(Find(a[1]), a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
            case "press":
                // Coordinates are given in world units and converted to screen pixels, the space
                // that Input.mousePosition and Drag work in.
                Input.FeedMouse(Engine.WorldToScreen(new Vector2(F(a[1]), F(a[2]))), true);
                Engine.Step();
                break;
            case "drag": Drag(new Vector2(F(a[1]), F(a[2]))); break;
            case "release":
                // The button comes up wherever the mouse is now, and any menu drag begun by Drag
                // is ended and forgotten.
                Input.FeedMouse(Input.mousePosition, false);
                if (dragged != null) dragged.OnDrag(false);
                dragged = null;
                Engine.Step();
                break;
            // Only x and y change; z is kept from the current position.
            case "move": Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), Find(a[1]).transform.position.z); break;
            case "show": Show(a.Length > 1 ? a[1] : null); break;
            default: throw new ArgumentException("unknown command " + a[0]);
        }
    }

    static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>Taps a Button or Toggle, as a finger would: nothing if it is not interactable.</summary>
    static void Click(GameObject go)
    {
        // The two checks are independent, so an object with both a Button and a Toggle gets both
        // actions.
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null && button.interactable) button.onClick.Invoke();
        if (toggle != null && toggle.interactable)
        {
            // The flipped value is passed to the listeners explicitly.
            toggle.isOn = !toggle.isOn;
            toggle.onValueChanged.Invoke(toggle.isOn);
        }
    }

    /// <summary>Calls a public method of a script on the object, as Unity's event wiring does.</summary>
    static void Call(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            // Only public methods are searched. The first one with the right name and with zero or
            // one parameter, to match whether an argument was given, is taken. Components are
            // tried in the order GetComponents returns them.
            MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // The text argument is converted to the parameter's type, so "2.5" becomes the float
            // 2.5 and "true" becomes a bool.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(mb, args);
            return;
        }
        // Reached only when no script on the object has a fitting method.
        throw new ArgumentException("no method " + method + " on " + go.name);
    }

    /// <summary>Moves the held mouse to a world point in steps of 0.1, a frame each. A level menu's
    /// ScrollRect follows the horizontal move, one screen width a page.</summary>
    static void Drag(Vector2 to)
    {
        Camera cam = Camera.main;
        // World units per screen pixel. With orthographicSize 5 and a 600-pixel-high screen, 10
        // units span 600 pixels, so one pixel is 1/60 of a unit.
        float unit = cam.orthographicSize * 2 / Screen.height;
        Vector2 from = Input.mousePosition;
        Vector2 target = Engine.WorldToScreen(to);
        // The move is split into steps of at most 0.1 world unit, with at least one step. A
        // 300-pixel move at 1/60 unit a pixel is 5 units, which gives 50 steps and 50 frames.
        int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(from, target) * unit / 0.1f));
        // A drag starts only when none is held. The current ScrollMenu instance, if there is one,
        // is told the drag began and is kept until release.
        if (dragged == null && (dragged = ScrollMenu.instance) != null) dragged.OnDrag(true);
        for (int i = 1; i <= steps; i++)
        {
            Vector2 next = from + (target - from) * (i / (float)steps);
            // The page position moves against the finger by the pixel change since the last step,
            // read before the mouse is fed, so the steps add up to the whole move. Moving 800
            // pixels right on an 800-pixel-wide screen lowers the position by menuStep, so a
            // leftward drag moves on to later pages.
            if (dragged != null) dragged.GetComponent<ScrollRect>().horizontalNormalizedPosition -= (next.x - Input.mousePosition.x) / Screen.width * dragged.menuStep;
            Input.FeedMouse(next, null);
            Engine.Step();
        }
    }

    public static void Show(string name)
    {
        var sb = new StringBuilder();
        // With no name, every active root object is described along with its children; with a
        // name, only that object's subtree is described.
        if (name != null) Describe(Find(name), 0, sb);
        else foreach (GameObject go in Engine.ActiveObjects().Where(g => g.transform.parent == null)) Describe(go, 0, sb);
        Console.Write(sb);
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with its whole subtree, because its children are
        // only visited further down.
        if (!go.activeInHierarchy) return;
        Vector3 p = go.transform.position;
        // Each object takes one line, indented two spaces per level, showing its world position to
        // two decimals.
        sb.Append(new string(' ', depth * 2)).Append(go.name).AppendFormat(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
        Text text = go.GetComponent<Text>();
        // Newlines are escaped so a multi-line text stays on the object's line.
        if (text != null && text.enabled) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        // From here on, a state is printed only when it differs from its default: not
        // interactable, a tint, a scale other than one, a nonzero angle, or alpha below one.
        Selectable sel = go.GetComponent<Selectable>();
        if (sel != null && !sel.interactable) sb.Append(" [not interactable]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
        Graphic graphic = go.GetComponent<Image>();
        // An object without an Image counts as white, so only a tinted Image adds a colour.
        Color c = graphic != null ? graphic.color : Color.white;
        if (c != Color.white) sb.AppendFormat(CultureInfo.InvariantCulture, " colour=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
        ScrollRect scroll = go.GetComponent<ScrollRect>();
        if (scroll != null) sb.AppendFormat(CultureInfo.InvariantCulture, " page position={0:0.##}", scroll.horizontalNormalizedPosition);
        Vector3 scale = go.transform.localScale;
        if (scale != Vector3.one) sb.AppendFormat(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", scale.x, scale.y);
        if (go.transform.eulerAngles.z != 0) sb.AppendFormat(CultureInfo.InvariantCulture, " angle={0:0.#}", go.transform.eulerAngles.z);
        RectTransform rect = go.transform as RectTransform;
        if (rect != null) sb.AppendFormat(CultureInfo.InvariantCulture, " anchored=({0:0.##}, {1:0.##})", rect.anchoredPosition.x, rect.anchoredPosition.y);
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null && sr.color.a < 1) sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", sr.color.a);
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) sb.Append(animator.GetBool("open") ? " [open]" : " [closed]");
        LineRenderer line = go.GetComponent<LineRenderer>();
        if (line != null && line.enabled) sb.Append(" line of ").Append(line.positions.Count).Append(" points");
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        if (body != null) sb.AppendFormat(CultureInfo.InvariantCulture, " mass={0:0.###}", body.mass);
        sb.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, sb);
    }
}
