// The start: plays the engine's part for the game's scripts. It builds in code the objects the scene would hold,
// with placeholders for the art, boots the framework, enters the menu and hands each typed line to the debug console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HighLevelFlow;
using UnityEngine;
using Valbezo;

public static class Program
{
    private const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Run(Console.In);
    }

    /// <summary>
    /// Starts the game, then runs each line of input as a debug console command, and a few frames after it.
    /// </summary>
    public static void Run(TextReader input)
    {
        DebugConsole console = Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (console != null)
            {
                console.ExecuteCommand(line);
            }
            RunFrames(3);
        }
    }

    /// <summary>
    /// Boots the systems, builds the scene, enters the menu; returns the debug console, when the build config
    /// enables it.
    /// </summary>
    public static DebugConsole Start()
    {
        SystemAudio.Initialize(null);
        DebugConsoleSystem.Instance.Initialize(null);
        Console.WriteLine("Save file: " + UserSettingsSystem.SaveFilePath);
        BuildScene().EnterStage();
        DebugConsole console = null;
        if (DebugConsoleSystem.Instance.IsEnable)
        {
            GameObject prefab = Inactive("DebugConsole");
            prefab.AddComponent<DebugConsoleOceanRunCheats>();
            prefab.AddComponent<DebugConsoleOceanRunShop>();
            prefab.AddComponent<DebugConsoleOceanRunGameCenter>();
            DebugConsoleSystem.Instance.InstantiateDebugConsole(prefab.AddComponent<DebugConsole>());
            console = UnityEngine.Object.FindObjectOfType<DebugConsole>();
            Console.WriteLine("Debug console instantiated");
        }
        RunFrames(3);
        return console;
    }

    private static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// The scene's objects, awake; returns the menu stage.
    /// </summary>
    public static MenuStage BuildScene()
    {
        // Audio
        AudioClip ambianceClip = Clip("Ambiance", 30f);
        Activate(AddComponent<MusicManager>(Inactive("MusicManager"),
            "_menuMusicAudioSource", Source("MenuMusic", Clip("MenuMusic", 120f)),
            "_inGameMusicLoopAudioSource", Source("InGameMusic", Clip("InGameMusic", 90f))));
        GameObject soundPrefab = Inactive("Sound");
        soundPrefab.AddComponent<AudioSource>();
        soundPrefab.AddComponent<AudioReverbFilter>();
        Pool soundPool = Host.SetField(Host.SetField(new Pool(), "_prefab", soundPrefab), "_count", 8);
        Activate(AddComponent<OceanRunSoundManager>(Inactive("OceanRunSoundManager"),
            "_audioSourcePool", soundPool,
            "_listener", new GameObject("Listener", typeof(AudioListener)).GetComponent<AudioListener>(),
            "_ambianceNormalAudioSource", Source("Ambiance", ambianceClip),
            "_ambianceTorpedoAudioSource", Source("TorpedoAmbiance", Clip("TorpedoAmbiance", 10f))));
        Activate(AddComponent<AudioClipVolumeSettings>(Inactive("AudioClipVolumeSettings"),
            "_volumeSettingsList", VolumeSettingsList(ambianceClip, 0.5f)));

        // In-game stage: the runner, the camera, the levels
        GameObject runner = Inactive("Runner");
        MainCharacterOceanRun mainCharacter = runner.AddComponent<MainCharacterOceanRun>();
        AddComponent<MainCharacterAnimation>(runner, "_characterAnimation", RunnerAnimation(runner));
        Activate(runner.transform);
        List<LevelData> levels = new List<LevelData>();
        for (int i = 0; i < 6; i++)
        {
            levels.Add(ScriptableObject.CreateInstance<LevelData>());
        }
        Activate(AddComponent<InGameStageOceanRun>(Inactive("InGameStage"), "_mainCharacter", mainCharacter, "_levels", levels));
        new GameObject("MainCamera", typeof(Camera), typeof(MainCameraOceanRun));

        // HUD
        GameObject rewardPopup = Inactive("PopupFbHelpReward");
        Activate(AddComponent<HUDPlayStage>(Inactive("HUDPlayStage"), "_popupFbHelpReward", rewardPopup));
        new GameObject("HUDAnalyticsEventStage", typeof(HUDAnalyticsEventStage));
        new GameObject("MenuTransitionManager", typeof(MenuTransitionManager));

        // Shop catalogue
        Shop.Instance.SetCatalogue(
            new ShopEntry("NoAds", new GameItem("NoAdsItem"), true),
            new ShopEntry("StarterPack", new GameItem("StarterPackItem"), true, "AppearsInShopMenu"));

        // Menu stage
        GameObject menu = Inactive("MenuStage");
        AddComponent<PromoButton>(menu, "_promoSpriteShop", Child(menu, "PromoBadge").AddComponent<UISprite>());
        menu.AddComponent<SplashInterstitialLauncher>();
        AddComponent<SocialMenuButtons>(menu, "_amaButton", Child(menu, "AmaButton"), "_valbezoButton", Child(menu, "ValbezoButton"));
        return Activate(menu.AddComponent<MenuStage>());
    }

    /// <summary>
    /// A new object, inactive until its serialized fields are set, as in a scene being loaded.
    /// </summary>
    public static GameObject Inactive(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields from name and value pairs.
    /// </summary>
    public static T AddComponent<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.SetField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    public static T Activate<T>(T component) where T : Component
    {
        component.gameObject.SetActive(true);
        return component;
    }

    private static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    public static AudioSource Source(string name, AudioClip clip)
    {
        AudioSource source = new GameObject(name, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        return source;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// The clips that MainCharacterAnimation names; the loops are those it holds on.
    /// </summary>
    public static Animation RunnerAnimation(GameObject runner)
    {
        Animation animation = runner.AddComponent<Animation>();
        string[] loops = { "Run", "IdleJump", "CrouchIdle", "HitAndRun" };
        string[] transitions = { "RunToJump", "JumpToRun", "RunToCrouch", "CrouchToRun", "RunLeft", "RunRight", "Anim_Jump_Left",
            "Anim_Jump_Right", "Anim_Roll_Left_Low", "Anim_Roll_Right_Low", "HitLow", "HitMedium", "HitHigh", "HitFall" };
        foreach (string name in loops)
        {
            animation.AddClip(new AnimationClip { name = name, length = 1f, wrapMode = WrapMode.Loop }, name);
        }
        foreach (string name in transitions)
        {
            animation.AddClip(new AnimationClip { name = name, length = 1f, wrapMode = WrapMode.Once }, name);
        }
        return animation;
    }

    /// <summary>
    /// AudioClipVolumeSettings' serialized list, of its private VolumeSettings class, with one clip's ratio.
    /// </summary>
    public static IList VolumeSettingsList(AudioClip clip, float ratio)
    {
        Type settingsType = typeof(AudioClipVolumeSettings).GetNestedType("VolumeSettings", BindingFlags.NonPublic);
        IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(settingsType));
        list.Add(Host.SetField(Host.SetField(Activator.CreateInstance(settingsType), "Clip", clip), "VolumeRatio", ratio));
        return list;
    }
}
