/*
 * Drives the game's scripts from typed lines. Main builds the scene once from the GAME_SERVER_URL
 * environment variable, then reads standard input line by line and passes each line that is
 * neither blank nor starting with # to Run. Run handles the fixed words pause, resume, quit and
 * look; any other line is read as an object, a member and arguments for Call. Call finds the
 * member by reflection and turns each argument text into the parameter's type through Convert.
 * Results are printed through Show, and an exception from a command is printed as an error while
 * the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The start: does the engine's part. It builds the scene, runs frames and reads typed commands from standard input:
//   OBJECT METHOD [ARGS...]   calls that method of the object's component or of the object itself (SetActive), as a button, an
//                             animation event or a calling script would
//   OBJECT FIELD VALUE        sets that public field of the object's component, as a calling script would
//   look OBJECT               prints whether the object is active and its components' public fields
//   pause | resume | quit     send OnApplicationPause(true/false) and OnApplicationQuit
public static class Program
{
    public static int Main()
    {
        Scene scene = Scene.Build(Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
        bool quit = false;
        // A quit started by a script, through Application.quitting, also ends the loop, not only
        // the typed quit.
        Application.quitting += () => quit = true;
        string line;
        // The loop ends at end of input, when ReadLine returns null, or once quit is set.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with a "> " prefix before its output, so the output can be
            // read against the input.
            Console.WriteLine("> " + line);
            try
            {
                // OR-ing with quit keeps a quit raised by Application.quitting during the command,
                // even when Run itself returns false.
                quit = Run(scene, line) || quit;
            }
            catch (Exception e)
            {
                // Only the message is printed, so a failing command never stops later lines; Call
                // rethrows a method's own exception, so its message shows here rather than the
                // reflection wrapper's.
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    // Carries out one typed line, then runs frames until pending coroutines and invokes are done; true when the game is to end.
    public static bool Run(Scene scene, string line)
    {
        // Dropping empty entries lets words be separated by several spaces, and Main's blank-line
        // check guarantees words[0] exists; a command with no second word fails at words[1] and is
        // reported as an error.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "pause":
            case "resume":
                // Both words send the same message; the bool argument is true only for pause.
                Engine.SendMessageToAll("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Engine.SendMessageToAll("OnApplicationQuit");
                // Returns before RunUntilIdle, so no frames run after quit.
                return true;
            case "look":
                Console.WriteLine(Look(scene[words[1]]));
                // look only reads state, so it returns without running frames.
                return false;
            default:
                // words[1] is the method or field name, and every word after it is an argument
                // text.
                object result = Call(scene, scene[words[0]], words[1], words.Skip(2).ToArray());
                if (result != null)
                {
                    Console.WriteLine("= " + Show(result));
                }
                break;
        }
        Engine.RunUntilIdle(5f);
        return false;
    }

    /// <summary>
    /// Tries each component in turn and then the GameObject itself, walking each type's base chain
    /// so inherited and non-public methods are found too; the first method with the right name
    /// whose parameter count fits is invoked. A method taking a single string, called with more
    /// than one argument, gets all of them joined by spaces, so "a b" reaches it as one text.
    /// Missing optional arguments take their defaults. When no method fits, a public field of that
    /// name on a component is set from exactly one argument; otherwise MissingMethodException is
    /// thrown.
    /// </summary>
    static object Call(Scene scene, GameObject target, string method, string[] args)
    {
        foreach (object component in target.GetComponents<Component>().Concat(new object[] { target }))
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = info.GetParameters();
                    bool rest = parameters.Length == 1 && parameters[0].ParameterType == typeof(string) && args.Length > 1;
                    if (info.Name != method || !rest && (args.Length > parameters.Length || args.Length < parameters.Count(p => !p.IsOptional)))
                    {
                        continue;
                    }
                    if (rest)
                    {
                        args = new[] { string.Join(" ", args) };
                    }
                    object[] values = parameters.Select((p, i) => i < args.Length ? Convert(scene, args[i], p.ParameterType) : p.DefaultValue).ToArray();
                    try
                    {
                        // A null from a non-void method becomes the text "null" so Run still
                        // prints it; void methods give null and print nothing.
                        return info.Invoke(info.IsStatic ? null : component, values) ?? (info.ReturnType == typeof(void) ? null : "null");
                    }
                    catch (TargetInvocationException e)
                    {
                        // Rethrowing the inner exception lets Main print the called method's own
                        // message.
                        throw e.InnerException;
                    }
                }
            }
        }
        // The field fallback uses GetField by name, which finds public fields only, and it needs
        // exactly one value.
        foreach (Component component in target.GetComponents<Component>())
        {
            FieldInfo field = component.GetType().GetField(method);
            if (field != null && args.Length == 1)
            {
                field.SetValue(component, Convert(scene, args[0], field.FieldType));
                return null;
            }
        }
        throw new MissingMethodException(target.name, method);
    }

    /// <summary>
    /// Parses argument text by target type. Enums are parsed by name. Text such as "1.5,2" becomes
    /// a Vector3 with z taken as 0, here (1.5, 2, 0). A GameObject is looked up by name in the
    /// scene. A component type gives the first matching component of the named object and throws if
    /// there is none. Anything else goes through ChangeType with the invariant culture, so "." is
    /// always the decimal point.
    /// </summary>
    static object Convert(Scene scene, string text, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f);
        }
        if (type == typeof(GameObject))
        {
            return scene[text];
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return scene[text].GetComponents<Component>().First(type.IsInstanceOfType);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // Whether the object is active and where it is, then each component's public fields and properties.
    public static string Look(GameObject target)
    {
        var text = new List<string> { target.name + (target.activeInHierarchy ? " active" : " inactive") + " at " + target.transform.position };
        // Transform is skipped because its position is already on the first line.
        foreach (Component component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var values = new List<string>();
            // Walks up to but not including MonoBehaviour or Component, so engine base members are
            // left out; DeclaredOnly lists each member once, at the type that declares it.
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                values.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(f => f.Name + "=" + Show(f.GetValue(component))));
                // Indexed properties are skipped because they can't be read without an index.
                values.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Show(p.GetValue(component, null))));
            }
            text.Add("  " + component.GetType().Name + ": " + string.Join(", ", values));
        }
        if (target.transform.childCount > 0)
        {
            // Children are listed by name with (on) or (off), through Show.
            text.Add("  children: " + string.Join(", ", Enumerable.Range(0, target.transform.childCount).Select(i => Show(target.transform.GetChild(i).gameObject))));
        }
        return string.Join(Environment.NewLine, text);
    }

    /// <summary>
    /// Formats a value for output. Null shows as "null". A UILabel shows its name and its text in
    /// quotes; it is tested first so labels show their text. Other engine objects show their name
    /// plus (on) or (off) from the owning GameObject; one with no GameObject, such as a Sprite,
    /// shows its name alone. Collections other than strings show as bracketed, space-separated
    /// items, formatted recursively. Anything else is formatted with the invariant culture.
    /// </summary>
    static string Show(object value)
    {
        if (value == null)
        {
            return "null";
        }
        if (value is UILabel)
        {
            return ((UILabel)value).name + "\"" + ((UILabel)value).text + "\"";
        }
        if (value is UnityEngine.Object)
        {
            var gameObject = value as GameObject ?? ((value as Component)?.gameObject);
            return ((UnityEngine.Object)value).name + (gameObject == null ? "" : gameObject.activeInHierarchy ? "(on)" : "(off)");
        }
        if (value is System.Collections.IEnumerable && !(value is string))
        {
            return "[" + string.Join(" ", ((System.Collections.IEnumerable)value).Cast<object>().Select(Show)) + "]";
        }
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
