// The start: does the host's part. It registers the scenes, loads "Home", then reads commands from standard input,
// one a line, and runs one frame after each (see README.md for the commands).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        // The "> " prompt appears only when typing at a console, so output from a piped script
        // carries no prompts.
        bool prompt = !Console.IsInputRedirected;
        while (true)
        {
            if (prompt) Console.Write("> ");
            string line = Console.ReadLine();
            // ReadLine returns null at end of input, so a piped script ends the loop and the
            // process.
            if (line == null) break;
            Run(line);
        }
    }

    /// <summary>Starts the game as on a new launch: no objects, the scenes registered, "Home" loaded.</summary>
    public static void Start()
    {
        // Engine and multiplayer client state is static, so both are cleared first and Start can
        // run again in the same process without objects from an earlier run.
        Engine.Reset();
        com.shephertz.app42.gaming.multiplayer.client.WarpClient.Reset();
        Scenes.Register();
        Engine.LoadNow("Home");
        // One frame runs before any command, so the freshly loaded scene has already been through
        // a frame when the first command arrives.
        Engine.Frame();
    }

    /// <summary>Carries out one command, then runs one frame.</summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps runs of spaces from making empty words, so "press  X.Y" still
        // reads as two words.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and "#" notes return before Engine.Frame, so they cost no frame.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "press": Press(w[1], w.Skip(2).ToArray()); break;
                // The value is rejoined with single spaces, so runs of spaces inside it collapse
                // to one.
                case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
                case "show": Console.WriteLine(Show(Resolve(w[1]))); break;
                case "prefs": Console.WriteLine(Prefs(w[1])); break;
                // Returns instead of breaking, so "wait 1" runs exactly its 60 frames with no
                // extra frame after it.
                case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
                case "touch":
                    if (w[1] == "up") Input.Lift();
                    else Input.Press(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0); break;
                // An unknown command also returns before the frame.
                default: Console.WriteLine("unknown command: " + w[0]); return;
            }
        }
        catch (Exception e)
        {
            // Calls made through reflection wrap the game's exception in
            // TargetInvocationException, so it is unwrapped to report the real one. A missing
            // word, as in "press" alone, shows up as IndexOutOfRangeException.
            Exception inner = e is TargetInvocationException t ? t.InnerException : e;
            Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
        }
        // The frame runs even after an error, so the game still moves one step.
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // The game is assumed to run at 60 frames a second, and the count is rounded: 0.5 gives 30
        // frames and 0.01 gives 1.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    static string Prefs(string key)
    {
        // A key can hold a string, a float or an int, so the kinds are tried in that order.
        if (!PlayerPrefs.HasKey(key)) return "(none)";
        // A null default marks "not a string", and NaN does the same for a float. Whatever is left
        // is read as an int.
        string s = PlayerPrefs.GetString(key, null);
        if (s != null) return s;
        float f = PlayerPrefs.GetFloat(key, float.NaN);
        return float.IsNaN(f) ? PlayerPrefs.GetInt(key).ToString() : f.ToString(CultureInfo.InvariantCulture);
    }

    static string Show(object v)
    {
        if (v is string s) return s;
        // Strings are caught first because they are IEnumerable too. Any other collection prints
        // recursively, as "[1, 2]".
        if (v is IEnumerable e && !(v is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
        // The invariant culture keeps 1.5 from printing as "1,5".
        if (v is float f) return f.ToString(CultureInfo.InvariantCulture);
        return v == null ? "null" : v.ToString();
    }

    /// <summary>
    /// Reaches private and static members as well, so the commands can read and write fields the
    /// game never exposes.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// Searches the game's assembly before the engine's, so if a game type and an engine type share
    /// a simple name, the game type wins.
    /// </summary>
    static Type FindType(string name) =>
        new[] { typeof(Home).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name)
        ?? throw new ArgumentException("no type " + name);

    /// <summary>
    /// A path starts with a component type (#N: its N-th object in creation order) or a type with the static member
    /// named next; then fields, properties and indices, dot-separated.
    /// </summary>
    public static object Resolve(string path)
    {
        string[] parts = path.Split('.');
        string[] head = parts[0].Split('#');
        Type type = FindType(head[0]);
        object current;
        int next = 1;
        // Takes the static route only without "#N" and only when the second part names a static
        // field or property. So "MngHome.mng.login" reads the static mng and then login, while
        // "Booster#2.index" reads the second Booster component.
        if (head.Length == 1 && parts.Length > 1 && type.GetMember(parts[1], Any).Any(m => m is FieldInfo f && f.IsStatic || m is PropertyInfo p && p.GetMethod.IsStatic))
        {
            current = Member(null, type, parts[1]);
            next = 2;
        }
        else
        {
            // Collects subclasses as well, in the order Engine.All returns objects and
            // GetComponents returns components.
            Component[] all = Engine.All().SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToArray();
            // "#N" counts from 1, so "#0" or an N past the end throws. Without it, the first
            // active component is chosen, then the first inactive one.
            if (head.Length > 1) current = all[int.Parse(head[1]) - 1];
            else current = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault() ?? throw new ArgumentException("no " + head[0]);
        }
        // Each later part is looked up on the runtime type of the value before it, not on the
        // declared type.
        for (int i = next; i < parts.Length; i++) current = Member(current, current.GetType(), parts[i]);
        return current;
    }

    static object Member(object target, Type type, string name)
    {
        // A numeric part indexes a list or array from 0, so "item.1" is the second element.
        if (int.TryParse(name, out int index)) return ((IList)target)[index];
        // Walks base types with DeclaredOnly so that private members of base classes are found
        // too. At each level a field comes before a property.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (p != null) return p.GetValue(target);
        }
        // As a last resort, a component type name on the same object is accepted, so "MngHome.Ads"
        // reaches the Ads component.
        GameObject g = target as GameObject ?? (target as Component)?.gameObject;
        Component c = g?.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == name);
        return c ?? throw new ArgumentException("no member " + name + " on " + type.Name);
    }

    static (object, string) Split(string path)
    {
        // The member name is whatever follows the last dot. A path without a dot makes Substring
        // throw.
        int dot = path.LastIndexOf('.');
        return (Resolve(path.Substring(0, dot)), path.Substring(dot + 1));
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        // Enums are parsed by member name. Vectors are written "x,y" or "x,y,z", and a Vector3
        // given two numbers gets z = 0.
        if (type.IsEnum) return Enum.Parse(type, value);
        if (type == typeof(Vector3) || type == typeof(Vector2))
        {
            float[] v = value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return type == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public static void Press(string path, params string[] args)
    {
        (object target, string name) = Split(path);
        MethodInfo m = null;
        // Takes the first method, starting from the most derived type, whose name and argument
        // count match. Overloads with the same count are not told apart.
        for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
        if (m == null) throw new ArgumentException("no method " + name + " with " + args.Length + " arguments");
        // Each argument string is converted to its parameter's type. Static methods are called
        // with no target.
        object result = m.Invoke(m.IsStatic ? null : target, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
        // A method that returns IEnumerator is a coroutine, so it is started on the target and
        // runs over later frames. Calling it alone would only build the iterator.
        if (result is IEnumerator e && target is MonoBehaviour b) b.StartCoroutine(e);
    }

    public static void Set(string path, string value)
    {
        (object target, string name) = Split(path);
        // Uses the same lookup order as Member: derived type first, then field before property.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (p != null) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
        }
        throw new ArgumentException("no member " + name);
    }
}
