using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Starts the program as the example does, and reads its screens.</summary>
public static class Game
{
    /// <summary>A new run of the program on the same data folder.</summary>
    public static void Start()
    {
        EngineLoop.Reset();
        new GameObject("Start").AddComponent<GameStart>();
        EngineLoop.Step(2);
    }

    /// <summary>From the start, through level select, into the first stage of pack 1.</summary>
    public static IngameGui PlayFirstStage(int coins = 0)
    {
        Start();
        SaveManager.Instance.RegisterTutorialCompleted();
        SaveManager.Instance.AddCoinsOutsideOfStage(coins);
        Find<MainMenuGui>().ButtonPlayPressed();
        Find<LevelSelectGui>().LoadSelectedLevel();
        EngineLoop.Run(3);
        return Find<IngameGui>();
    }

    /// <summary>Plays the first stage past its first checkpoint and loses it; the results screen.</summary>
    public static ResultsGui FailFirstStagePastItsCheckpoint(int coins = 0)
    {
        PlayFirstStage(coins).ButtonPlayGame();
        EngineLoop.Run(6);
        GameController.Instance.KillBall();
        EngineLoop.Run(3);
        return Find<ResultsGui>();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static MenuSystem Menu => MenuController.Instance.MenuSystem;

    public static MenuPanel Screen => Menu.guiLayer.CurrentlyOpen;

    public static MenuPanel Popup => Menu.popupLayer.CurrentlyOpen;

    public static string Texts(Component panel) =>
        string.Join(" | ", panel.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t.Length > 0));
}

public static class Device
{
    /// <summary>A callback of the Android device to the game's plug-in object, as UnitySendMessage delivers it.</summary>
    public static void Send(string method, string value)
    {
        Plugin_Miririo.Instance.gameObject.SendMessage(method, value);
        EngineLoop.Step();
    }
}
