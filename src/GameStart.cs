/*
 * Sets up, once from the start component's Awake, everything that outlives scene loads. It fills
 * the Database and ConfigDatabase prefabs with generated level, character and colour entries,
 * instantiates them, and loads the save data into a SaveManager. It then creates the long-lived
 * manager objects and finally registers the scene builders and builds the menu scene. Keep marks
 * each of these objects to persist, and the order matters because each step reads what an earlier
 * one created.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The program's start: the component on the first scene's object, which the engine runs first. It
/// builds what the first scene and its prefabs held (the scenes are not part of the project's
/// files): the data tables, the save store, and the game's managers, kept across scene loads.
/// </summary>
public partial class GameStart : MonoBehaviour
{
    /// <summary>
    /// The number of level packs BuildPrefabs creates, numbered 1 to 3.
    /// </summary>
    public const int PackCount = 3;

    /// <summary>
    /// The twelve ids whose character configs get zodiac set to true.
    /// </summary>
    public static readonly CharacterId[] Zodiac =
    {
        CharacterId.Rat, CharacterId.Ox, CharacterId.Tiger, CharacterId.Rabbit, CharacterId.Dragon, CharacterId.Snake,
        CharacterId.Horse, CharacterId.Goat, CharacterId.Monkey, CharacterId.Rooster, CharacterId.Dog, CharacterId.Pig,
    };

    /// <summary>
    /// Filled by BuildPrefabs. Awake keeps an instantiated copy, while the editor scene reads this
    /// prefab directly.
    /// </summary>
    public static Database databasePrefab;

    public static ConfigDatabase configDatabasePrefab;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Must run first, since the two Instantiate calls clone what it filled in.
        BuildPrefabs();
        ConfigDatabase configDatabase = Keep(Instantiate(configDatabasePrefab));
        Keep(Instantiate(databasePrefab));

        SaveDatabase saveDatabase = new SaveDatabase();
        saveDatabase.Load();
        SaveManager saveManager = Keep(new GameObject("SaveManager").AddComponent<SaveManager>());
        // Initialized with the loaded save and the ConfigDatabase instance, not the prefab.
        saveManager.Init(saveDatabase, configDatabase);
        DailyEventController.Instance.ClearOldDailyChallengeProgress();
        // ToBinary packs the local time's ticks and kind into one long.
        saveManager.RegisterGameLaunch(DateTime.Now.ToBinary());
        // The language comes from the save, so this must follow Init.
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(saveManager.GetLanguageCode());

        GameManager gameManager = Keep(new GameObject("GameManager").AddComponent<GameManager>());
        gameManager.enableAD = true;
        Keep(new GameObject("CheckGameStatus").AddComponent<CheckGameStatus>());
        Keep(new GameObject("Plugin_Miririo").AddComponent<Plugin_Miririo>());
        Keep(new GameObject("PluginLoader").AddComponent<PluginLoader>());
        Keep(new GameObject("ADMgr").AddComponent<ADMgr>());
        Keep(new GameObject("ActivityDateCenter").AddComponent<ActivityDateCenter>());
        Keep(new GameObject("InternetChecker").AddComponent<InternetChecker>());
        Keep(new GameObject("ShareInstance").AddComponent<ShareInstance>());

        // All builders are registered before the menu scene is built directly here.
        RegisterScenes();
        BuildMenuScene();
    }

    private static T Keep<T>(T component) where T : Component
    {
        DontDestroyOnLoad(component.gameObject);
        return component;
    }

    /// <summary>The data that the prefabs held, in its plainest form; art is left blank.</summary>
    private static void BuildPrefabs()
    {
        configDatabasePrefab = Prefab<ConfigDatabase>("ConfigDatabase");
        databasePrefab = Prefab<Database>("Database");
        // With stagesInPack = 2, the packs hold Levels/1-1 and Levels/1-2, then Levels/2-1 and so
        // on up to Levels/3-2.
        int stages = configDatabasePrefab.stagesInPack;
        databasePrefab.levelPacks = Enumerable.Range(1, PackCount).Select(pack => new LevelPack
        {
            levelResources = Enumerable.Range(1, stages).Select(n => "Levels/" + pack + "-" + n).ToArray(),
        }).ToArray();
        // Covers every CharacterId except Ball_1 and DefaultBall, in enum value order. Rat, for
        // example, gets prefab "Ball Rat", sprite "Balls/Rat" and zodiac true.
        databasePrefab.characters = Enum.GetValues(typeof(CharacterId)).Cast<CharacterId>()
            .Where(id => id != CharacterId.Ball_1 && id != CharacterId.DefaultBall)
            .Select(id =>
            {
                CharacterConfig ball = Prefab<CharacterConfig>("Ball " + id);
                ball.spriteResourceName = "Balls/" + id;
                ball.zodiac = Zodiac.Contains(id);
                return new Database.CharacterEntry { id = id, character = ball };
            }).ToArray();
        databasePrefab.colors = new[]
        {
            Colour(ColorType.ButtonBlue, 0.2f, 0.5f, 0.9f), Colour(ColorType.ButtonGray, 0.5f, 0.5f, 0.5f),
            Colour(ColorType.ButtonGreen, 0.3f, 0.8f, 0.3f), Colour(ColorType.ButtonPurple, 0.6f, 0.3f, 0.8f),
            Colour(ColorType.Pack1, 0.9f, 0.6f, 0.2f), Colour(ColorType.Pack2, 0.2f, 0.7f, 0.8f),
            Colour(ColorType.TileEasy, 0.3f, 0.8f, 0.3f), Colour(ColorType.TileMedium, 0.9f, 0.8f, 0.2f),
            Colour(ColorType.TileHard, 0.9f, 0.3f, 0.3f),
        };
    }

    private static T Prefab<T>(string name) where T : Component
    {
        return EngineLoop.MakePrefab(new GameObject(name)).AddComponent<T>();
    }

    private static Database.ColorEntry Colour(ColorType type, float r, float g, float b)
    {
        return new Database.ColorEntry { type = type, color = new Color(r, g, b, 1f) };
    }
}
