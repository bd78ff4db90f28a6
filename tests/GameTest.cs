// Test helper: a fresh start for each test (engine, static state, saved data in a temp folder),
// driven through the host's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// One folder per test run, made unique by a GUID; it is shared by every test in the run, so
    /// each constructor empties its data folder before the test starts.
    /// </summary>
    static readonly string work = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();

    static GameTest()
    {
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "Assets", "Resources"))) root = Path.GetDirectoryName(root);
        // Copies the whole Assets tree with its relative paths, so the stub Resources.Load, which
        // reads the relative Assets/Resources/ folder, finds the files once the constructor makes
        // this folder current.
        foreach (string file in Directory.GetFiles(Path.Combine(root, "Assets"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(work, Path.GetRelativePath(root, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Directory.CreateDirectory(Path.Combine(work, "data"));
        // Must be set before anything reads Application.persistentDataPath, because the stub reads
        // the variable once and caches the path.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(work, "data"));
    }

    protected GameTest()
    {
        Directory.SetCurrentDirectory(work);
        Engine.Reset();
        EventManager.Clear();
        // Deleting the files is not enough on its own: PlayerPrefs keeps what it read in memory,
        // and Reload drops that, so the next read finds no file and GetInt returns its default.
        foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
        PlayerPrefs.Reload();
        PlayerData.levelsData = PlayerData.underwaterLevelsData = null;
        GameController.curLevel = 99;
        GameController.isTestMode = true;
        GameController.curWorld = LevelsWorlds.ground;
        GameController.countStars = GameController.countRestarts = 0;
        GameController.haveRecordedVideo = false;
        InAppBilling.skuDetails = null;
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            // If either field is renamed, GetField returns null and SetValue throws
            // NullReferenceException.
            typeof(InAppBilling).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        if (Everyplay.IsRecording()) Everyplay.StopRecording();
        Scenes.language = "en";
        // Console output goes to this test's own writer, which Output returns for the asserts on
        // printed lines.
        Console.SetOut(output);
    }

    /// <summary>Starts the game at the level menu, with the saved values given as key=value.</summary>
    protected void Start(params string[] prefs)
    {
        // Each entry is split at '=': "LevelAccess1=2" sets LevelAccess1 to 2. An entry without
        // '=' throws IndexOutOfRangeException, and a value that is not a number throws
        // FormatException.
        foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
        PlayerPrefs.Save();
        PlayerData.levelsData = PlayerData.underwaterLevelsData = null;
        GameHost.Start();
        // Scene loads take effect at the end of a frame, so the wait lets the first scene come up.
        Run("wait 0.2");
    }

    /// <summary>Starts and plays a level from its menu, as the player would.</summary>
    protected void Play(int level, bool underwater = false)
    {
        string world = underwater ? "uw" : "";
        // Underwater keys carry the "uw" prefix, so Play(3, true) saves uwLevelAccess3=1 and opens
        // that level in the underwater world only.
        Start(world + "LevelAccess" + level + "=1");
        if (underwater) Run("click World", "wait 0.2");
        Run("click Level" + level, "wait 0.2");
    }

    protected void Run(params string[] commands)
    {
        foreach (string c in commands) GameHost.Execute(c);
    }

    protected static GameObject Obj(string name) { return Engine.Named(name); }
    protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
    protected static bool Active(string name) { return Obj(name) != null; }
    /// <summary>
    /// Reads the first Text under the object. A name that is not found gives null, and this throws
    /// NullReferenceException.
    /// </summary>
    protected static string TextOf(string name) { return Obj(name).GetComponentInChildren<Text>().text; }
    protected string Output { get { return output.ToString(); } }

    /// <summary>Drives the truck so that its cargo lies on the target, and waits for the win.</summary>
    protected void Win()
    {
        Run("call UI OnStartMoveButton 1", "wait 5", "call UI OnStopMoveButton 1", "wait 9");
    }
}
