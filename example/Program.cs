// The start: does the engine's part. It reads commands, one a line, from standard input (see
// README), builds the level, runs its frames and prints what happens.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Numbers are parsed and printed with '.' whatever the machine's locale, so the same input gives
// the same output everywhere.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
// Engine.Load calls this back, so "load" builds the level through Level.Build.
Engine.build = Level.Build;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and lines starting with # are skipped.
    if (w.Length == 0 || w[0].StartsWith("#"))
        continue;
    try
    {
        Run(w);
    }
    catch (Exception e)
    {
        // A failing command prints its message and reading goes on; for example, "frames x"
        // reports the FormatException.
        Console.WriteLine("error: " + e.Message);
    }
}

static void Run(string[] w)
{
    switch (w[0])
    {
        case "pref":
            // A value with a dot is stored as a float and any other as an int: "pref
            // selectedMissioin 2" stores int 2, while "2.0" stores a float that GetInt then reads
            // as 0.
            if (w[2].Contains('.'))
                PlayerPrefs.SetFloat(w[1], float.Parse(w[2]));
            else
                PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
            break;
        case "load":
            Engine.Load(Level.Name);
            break;
        case "frames":
            // Engine.Frame clears drawn each frame, so only the last frame's drawing is printed;
            // "frames 0" repeats the previous list.
            for (int i = int.Parse(w[1]); i > 0; i--)
                Engine.Frame();
            foreach (string d in Engine.drawn)
                Console.WriteLine("  drawn " + d);
            break;
        case "key":
            // Key and click last one frame, because Engine.Frame clears them after OnGUI.
            Engine.key = Enum.Parse<KeyCode>(w[1]);
            break;
        case "click":
            Engine.click = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
            break;
        case "screen":
            Screen.width = int.Parse(w[1]);
            Screen.height = int.Parse(w[2]);
            break;
        case "send":
            if (w.Length > 3)
                Find(w[1]).SendMessage(w[2], int.TryParse(w[3], out int n) ? n : float.TryParse(w[3], out float f) ? f : w[3]);
            else
                Find(w[1]).SendMessage(w[2]);
            break;
        case "set":
            // Every component with a public field of that name gets the value through
            // Convert.ChangeType, so numbers, booleans and text work, while a field of an object
            // type throws and prints an error.
            foreach (Component c in Find(w[1]).components)
                if (c.GetType().GetField(w[2]) is FieldInfo field)
                    field.SetValue(c, Convert.ChangeType(w[3], field.FieldType));
            break;
        case "collide":
            // The other object is made new each time, named and tagged with the given word, and
            // kept out of the level by Prefab.
            Find(w[1]).SendMessage("OnCollisionEnter", new Collision(Other(w[2])));
            break;
        case "trigger":
            Find(w[1]).SendMessage("OnTriggerEnter", Other(w[2]).AddComponent<BoxCollider>());
            break;
        case "move":
            Find(w[1]).transform.position = Vector(w);
            break;
        case "velocity":
            // An object without a Rigidbody gives null here, and the command prints an error.
            Find(w[1]).rigidbody.velocity = Vector(w);
            break;
        case "show":
            Show(w.Length > 1 ? Find(w[1]) : null);
            break;
        default:
            Console.WriteLine("unknown command " + w[0]);
            break;
    }
}

// Searches the whole level, inactive objects too, unlike GameObject.Find.
static GameObject Find(string name) => Engine.level.FirstOrDefault(g => g.name == name) ?? throw new Exception("no object " + name);

static GameObject Other(string tag) => Engine.Prefab(new GameObject(tag) { tag = tag });

static Vector3 Vector(string[] w) => new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));

static void Show(GameObject g)
{
    if (g == null)
    {
        Console.WriteLine("level " + Application.loadedLevelName + ", timeScale " + Time.timeScale);
        foreach (var p in Engine.prefs)
            Console.WriteLine("  pref " + p.Key + " = " + p.Value);
        foreach (GameObject o in Engine.level)
            Console.WriteLine("  " + o.name + (o.active ? " on " : " off ") + o.tag + " " + o.transform.position);
        return;
    }
    foreach (Component c in g.components)
    {
        Console.WriteLine(c.GetType().Name);
        // DeclaredOnly lists just what the component's own class declares, so inherited members
        // such as gameObject are not printed.
        foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (m is FieldInfo f)
                Console.WriteLine("  " + m.Name + " = " + Text(f.GetValue(c)));
            else if (m is PropertyInfo p)
                Console.WriteLine("  " + m.Name + " = " + Text(p.GetValue(c)));
    }
    foreach (Transform child in g.transform.children)
        Console.WriteLine("  child " + child.gameObject.name);
}

// Order matters: Component comes before UnityEngine.Object since every component is one, and
// string before IEnumerable since a string is enumerable; a wheels_ array, for instance, prints as
// "[opponent_car_wheel0, ...]".
static string Text(object v) => v switch
{
    null => "null",
    Component c => c.gameObject.name,
    UnityEngine.Object o => o.name,
    GUIStyle s => s.name,
    string s => s,
    IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
    _ => v.ToString()
};
