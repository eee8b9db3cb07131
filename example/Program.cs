// The engine's part, no more: adds the start component to a new GameObject, steps frames and runs typed
// commands, one a line (from the arguments, else from standard input):
//   Type.Method [argument]   calls that public handler on the scene's object of that type, as a button
//                            would; the argument is an int, string or enum member, or a type naming a
//                            scene object. A method that the code added as a listener to a Button or a
//                            Toggle taps that control instead. Type#N picks the N-th active object of the
//                            type. The device's answers are refused: Plugin_Miririo, ADMgr, the save store
//                            SaveManager, and the public grants that only a paid or watched answer calls
//   touch PHASE X Y          touch 0 in that phase (Began, Moved, Ended) at that screen point, for one frame
//   wait SECONDS             runs that many seconds of frames
// After each command it prints the open panels (on a scene without menus, the editor panel) and the text
// of their Text fields, and the errors logged.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        if (parts[0] == "touch") return Touch(parts.Length > 1 ? parts[1].Split(' ') : new string[0]);
        int dot = parts[0].LastIndexOf('.');
        if (dot < 0) return "unknown command";
        string[] typeAndNumber = parts[0].Substring(0, dot).Split('#');
        string name = parts[0].Substring(dot + 1);
        Type type = typeof(GameStart).Assembly.GetType(typeAndNumber[0])
            ?? (typeAndNumber[0] == nameof(MoreGamesPanelController) && name == nameof(MoreGamesPanelController.Hide) ? typeof(MoreGamesPanelController) : null);
        if (type == typeof(SaveManager)) return "refused: the save store changes through the screens";
        if (type == typeof(Plugin_Miririo) || type == typeof(ADMgr) || DeviceAnswers.Contains(type?.Name + "." + name))
            return "refused: the device answers " + parts[0];
        int number = 1;
        if (typeAndNumber.Length > 1 && (!int.TryParse(typeAndNumber[1], out number) || number < 1)) return "error: not an object number: " + typeAndNumber[1];
        var target = type == null ? null : UnityEngine.Object.FindObjectsOfType(type).ElementAtOrDefault(number - 1);
        if (target == null) return "no object of type " + parts[0].Substring(0, dot);
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
        if (method == null) return parts.Length == 1 ? Tap(target, name) : "no handler " + parts[0];
        object[] values;
        try { values = parts.Length > 1 ? new[] { Argument(parts[1], method.GetParameters()[0].ParameterType) } : new object[0]; }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) { return "error: " + e.Message; }
        return Perform(() => method.Invoke(target, values));
    }

    /// <summary>Runs a handler or a tap, reporting what it threw, then steps two frames.</summary>
    private static string Perform(Action action)
    {
        try { action(); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return "error: " + e.InnerException.Message; }
        EngineLoop.Step(2);
        return "ok";
    }

    /// <summary>The public members that only the device's answers call: a paid purchase, a watched video.</summary>
    private static readonly string[] DeviceAnswers =
    {
        "StoreGui.GrantFreeCheckpoints", "StoreGui.AddCoins", "StoreGui.UnlockAllCharacter", "StoreGui.UnlockCharacter12",
        "StoreGui.ReallyUnlock12Character", "StoreGui.PermanentShield", "StoreGui.GetGodOfWealthSkin", "StoreGui.GetBox0Award",
        "StoreGui.GetBox1Award", "StoreGui.GetTenYearsAward", "StoreGui.GetPack61Gift", "StoreGui.BuyOneMonthNoADItem",
        "StoreGui.GetPackTDBFv1Gift", "StoreGui.GetPackTDBFv2Gift", "ResultsGui.ButtonPurchaseCheckpointPressed", "ResultsGui.GoOn",
        "ResultsGui.VideoFiled", "ResultsGui.DoubleAdSuccess", "ResultsGui.AddCoins", "GiftGui.AddCoins", "GiftGui.AddCoins_ad",
        "GiftGui.addcoin_double", "GiftPackGui.BuySuccessCallback", "ArtSignInGui.BuyMoreRewads_Success_Callback",
        "SignInGui.BuyMoreRewads_Success_Callback", "PassTutorialPopup.PurChaseSuccess", "IngameGui.OneShield",
        "CharacterSelectGui.InitiatePurchase", "CharacterSelectGui.BuyAll",
    };

    /// <summary>Taps the Button or Toggle to which the code added this method of the target as a listener, as a player would.</summary>
    private static string Tap(UnityEngine.Object target, string name)
    {
        Selectable control = Resources.FindObjectsOfTypeAll(typeof(Selectable)).Cast<Selectable>()
            .Where(c => (c as Button)?.onClick.Calls(target, name) ?? (c as Toggle)?.onValueChanged.Calls(target, name) ?? false)
            .OrderBy(c => !c.IsActive()).FirstOrDefault();
        if (control == null) return "no handler " + target.GetType().Name + "." + name;
        if (!control.IsActive() || !control.interactable) return "nothing: its " + control.GetType().Name + " is inactive or not interactable";
        return Perform(() =>
        {
            if (control is Button button) button.Press();
            else ((Toggle)control).isOn = !((Toggle)control).isOn;
        });
    }

    /// <summary>Touch 0 in the typed phase at the typed screen point, for one frame, as the device's screen reports it.</summary>
    private static string Touch(string[] words)
    {
        TouchPhase phase;
        float x = 0, y = 0;
        if (words.Length != 3 || !Enum.TryParse(words[0], out phase) || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return "error: touch PHASE X Y";
        Input.touches.Add(new Touch { phase = phase, position = new Vector2(x, y) });
        EngineLoop.Step();
        Input.touches.Clear();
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
        MenuSystem[] menus = UnityEngine.Object.FindObjectsOfType<MenuSystem>();
        IEnumerable<Component> panels = menus.SelectMany(menu => new[] { menu.guiLayer.CurrentlyOpen }.Concat(menu.popupLayer.OpenPanels))
            .Concat(menus.Length > 0 ? new Component[0] : UnityEngine.Object.FindObjectsOfType<TerrainEditorPanelController>());
        foreach (Component panel in panels.Where(p => p != null))
        {
            string texts = string.Join(" | ", panel.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t.Length > 0));
            Console.WriteLine("[" + panel.GetType().Name + "] " + texts);
        }
        foreach (var error in Debug.errors.Skip(errorsShown).Select(e => string.Join(" ", e.Split('\n').Take(3))).GroupBy(e => e))
            Console.WriteLine("error" + (error.Count() > 1 ? " (" + error.Count() + " times)" : "") + ": " + error.Key);
        errorsShown = Debug.errors.Count;
    }
}
