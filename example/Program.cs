// The engine's part, no more: adds the start component to a new GameObject, steps frames and runs typed
// commands, one a line (from the arguments, else from standard input):
//   Type.Method [argument]   calls that public handler on the scene's object of that type, as a button
//                            would; the argument is an int, string or enum member, or a type naming a
//                            scene object. Plugin_Miririo and ADMgr are refused: their methods are the
//                            device's answers, which only a test's own call delivers
//   wait SECONDS             runs that many seconds of frames
// After each command it prints the open panels and the text of their Text fields, and the errors logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        new GameObject("Start").AddComponent<GameStart>();
        EngineLoop.Step(2);
        Print();
        IEnumerable<string> lines = args.Length > 0 ? args : ReadLines();
        foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
            Print();
        }
        return 0;
    }

    private static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    public static string Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        if (parts[0] == "wait")
        {
            EngineLoop.Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
            return "ok";
        }
        int dot = parts[0].LastIndexOf('.');
        if (dot < 0) return "unknown command";
        Type type = typeof(GameStart).Assembly.GetType(parts[0].Substring(0, dot));
        if (type == typeof(Plugin_Miririo) || type == typeof(ADMgr)) return "refused: the device answers " + type.Name;
        var target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (target == null) return "no object of type " + parts[0].Substring(0, dot);
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[0].Substring(dot + 1) && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
        if (method == null) return "no handler " + parts[0];
        object[] values;
        try { values = parts.Length > 1 ? new[] { Argument(parts[1], method.GetParameters()[0].ParameterType) } : new object[0]; }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) { return "error: " + e.Message; }
        try { method.Invoke(target, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return "error: " + e.InnerException.Message; }
        EngineLoop.Step(2);
        return "ok";
    }

    /// <summary>An int, string or enum member as typed; for a scene object, the scene's object of the named type.</summary>
    private static object Argument(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        Type named = typeof(GameStart).Assembly.GetType(text);
        return named == null ? null : Resources.FindObjectsOfTypeAll(named).FirstOrDefault();
    }

    private static int errorsShown;

    /// <summary>The screen open on top and the popups over it, then the errors logged since the last print.</summary>
    private static void Print()
    {
        foreach (MenuSystem menu in UnityEngine.Object.FindObjectsOfType<MenuSystem>())
            foreach (MenuPanel panel in new[] { menu.guiLayer.CurrentlyOpen }.Concat(menu.popupLayer.OpenPanels).Where(p => p != null))
                {
                    string texts = string.Join(" | ", panel.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t.Length > 0));
                    Console.WriteLine("[" + panel.GetType().Name + "] " + texts);
                }
        foreach (var error in Debug.errors.Skip(errorsShown).Select(e => string.Join(" ", e.Split('\n').Take(3))).GroupBy(e => e))
            Console.WriteLine("error" + (error.Count() > 1 ? " (" + error.Count() + " times)" : "") + ": " + error.Key);
        errorsShown = Debug.errors.Count;
    }
}
