// The host's commands: the user's input as the game's input surface, buttons and controls hand it
// to the scripts, and `show`, which prints the screen as text.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every command acts only on what Visible finds, so inactive windows and the prefab templates
/// under the inactive Prefabs object can't be reached.
/// </summary>
static class Commands
{
    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one separator and a blank line
        // returns at once.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                // drag takes x0 y0 x1 y1 as screen positions, and words after the fourth are
                // ignored. Numbers parse in the current culture, which Program.cs sets to
                // invariant, so decimals use a dot.
                case "drag": Drag(words.Skip(1).Select(float.Parse).ToArray()); break;
                case "click": Click(float.Parse(words[1]), float.Parse(words[2])); break;
                // tap takes Type.Method and at most one argument word; any later words are
                // ignored.
                case "tap": Tap(words[1], words.Length > 2 ? words[2] : null); break;
                case "set": Set(words[1], string.Join(' ', words.Skip(2))); break;
                // The label must equal the remaining words joined by single spaces, and the first
                // visible button with that label is clicked.
                case "button": Find<Button>(b => Label(b) == string.Join(' ', words.Skip(1))).onClick.Invoke(); break;
                case "wait": Wait(float.Parse(words[1])); return;
                case "show": Show(); return;
                default: Console.WriteLine("unknown command " + words[0]); return;
            }
            // Only drag, click, tap, set and button reach this line; wait, show and unknown names
            // return first. One second of frames lets their results play out before the next line
            // is read.
            Wait(1f);
        }
        catch (Exception e)
        {
            // A missing word (IndexOutOfRangeException), a number float.Parse can't read or a
            // failed Find is printed as its type and message, and the host reads on.
            Console.WriteLine($"{e.GetType().Name}: {e.Message}");
        }
    }

    /// <summary>Press, four steps of dragging a frame apart, release.</summary>
    private static void Drag(float[] p)
    {
        // The press and the drags go straight to the first visible UIProc's handlers, not through
        // input polling.
        UIProc surface = Find<UIProc>();
        Input.mousePosition = new Vector3(p[0], p[1], 0f);
        surface.OnMouseDown();
        for (int step = 1; step <= 4; step++)
        {
            Engine.Frame();
            // Step k of 4 is k quarters of the way, and each comes after a frame: drag 0 0 100 40
            // passes (25, 10), (50, 20), (75, 30) and (100, 40).
            Input.mousePosition = new Vector3(p[0] + (p[2] - p[0]) * step / 4, p[1] + (p[3] - p[1]) * step / 4, 0f);
            surface.OnMouseDrag();
        }
    }

    private static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        // ButtonDown is 0 for exactly one frame and then set back to -1.
        Input.ButtonDown = 0;
        Engine.Frame();
        Input.ButtonDown = -1;
    }

    private static void Tap(string target, string arg)
    {
        string[] names = target.Split('.');
        Component component = Find<Component>(c => c.GetType().Name == names[0]);
        // GetMethod by name alone finds only public methods and throws AmbiguousMatchException
        // when the name is overloaded.
        MethodInfo method = component.GetType().GetMethod(names[1]) ?? throw new MissingMethodException(target);
        // Every parameter gets the same argument word. With no word, a value-type parameter makes
        // Convert.ChangeType throw, so without an argument only parameterless or reference-type
        // methods can be tapped.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType)).ToArray();
        // DoNotWrapExceptions lets the method's own exception reach Run's catch with its real type
        // instead of TargetInvocationException.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    private static void Set(string target, string value)
    {
        string[] names = target.Split('.');
        Component component = Find<Component>(c => c.GetType().Name == names[0]);
        // The field must be public, and the object it holds picks the conversion: set
        // UIProc.m_SFXToggle true parses a bool, a Slider takes a float, and an InputField takes
        // the words rejoined. A missing field, a null value or any other type ends in
        // MissingFieldException.
        switch (component.GetType().GetField(names[1])?.GetValue(component))
        {
            case Toggle toggle: toggle.isOn = bool.Parse(value); break;
            case Slider slider: slider.value = float.Parse(value); break;
            case InputField field: field.text = value; break;
            default: throw new MissingFieldException(target);
        }
    }

    private static void Wait(float seconds)
    {
        // Frames run until the summed Time.deltaTime reaches seconds, about seconds / deltaTime
        // frames; zero or less runs none.
        for (float t = 0f; t < seconds; t += Time.deltaTime)
            Engine.Frame();
    }

    /// <summary>The board, top row first, then the visible windows, texts, toggles and buttons.</summary>
    private static void Show()
    {
        FieldManager field = Visible().OfType<FieldManager>().FirstOrDefault();
        if (field)
        {
            Vector2Int size = FieldManager.GetFieldSize();
            // The grid has a one-cell border all round, so items at -1 or at the size still fit; a
            // 3 by 2 field gives 5 by 4 cells.
            char[,] cells = new char[size.x + 2, size.y + 2];
            foreach (Transform item in field.transform)
            {
                // World x gives the column and world z the row, each rounded and shifted by 1: an
                // item at (0, 0, 1) lands in cells[1, 2].
                int x = (int)Math.Round(item.position.x) + 1, y = (int)Math.Round(item.position.z) + 1;
                char symbol = Symbol(item);
                // Blank symbols and items outside the grid are skipped, so a later item overwrites
                // a cell only with a real symbol.
                if (symbol != ' ' && x >= 0 && y >= 0 && x < size.x + 2 && y < size.y + 2)
                    cells[x, y] = symbol;
            }
            // Rows run from the highest y down so the top prints first, and unset cells (char 0)
            // print as dots.
            for (int y = size.y + 1; y >= 0; y--)
                Console.WriteLine(string.Concat(Enumerable.Range(0, size.x + 2).Select(x => cells[x, y] == 0 ? '.' : cells[x, y])));
        }

        var buttons = new List<string>();
        foreach (Component c in Visible())
        {
            switch (c)
            {
                case UIElement window: Console.WriteLine($"[{window.name}]"); break;
                // A Text whose parent has a Button is that button's label and is left for the
                // buttons line.
                case Text text when !text.transform.parent.GetComponent<Button>(): Console.WriteLine($"{text.name}: {text.text}"); break;
                case Toggle toggle: Console.WriteLine($"{toggle.name}: {(toggle.isOn ? "on" : "off")}"); break;
                case Button button: buttons.Add(Label(button)); break;
            }
        }
        if (buttons.Count > 0)
            Console.WriteLine("buttons: " + string.Join(' ', buttons));
    }

    /// <summary>
    /// The (Clone) suffix is stripped so instantiated copies match the prefab names. Any other
    /// name, Ground included, is blank.
    /// </summary>
    private static char Symbol(Transform item) => item.name.Replace("(Clone)", "") switch
    {
        "Wall" => '#',
        "Exit" => 'E',
        "Start" => 'S',
        "Player" => 'P',
        "Heart" when item.GetChild(1).gameObject.activeSelf => 'o',
        _ => ' '
    };

    /// <summary>
    /// Relies on the first child carrying a Text, the Label that Scenes.MakeButton adds.
    /// </summary>
    private static string Label(Button button) => button.transform.GetChild(0).GetComponent<Text>().text;

    private static IEnumerable<Component> Visible() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>());

    /// <summary>
    /// With no match it throws, and Run prints e.g. InvalidOperationException: no such Button on
    /// the screen.
    /// </summary>
    private static T Find<T>(Func<T, bool> match = null) where T : Component =>
        Visible().OfType<T>().FirstOrDefault(c => match == null || match(c)) ?? throw new InvalidOperationException($"no such {typeof(T).Name} on the screen");
}
