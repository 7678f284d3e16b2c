// The host: plays Unity's part for the game's scripts. It builds the scene in code, runs frames, and turns
// the commands typed on standard input into the calls and animation events the engine would deliver.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static BoosterAdManager booster;
    static GameObject rocket;
    /// <summary>The last boost animation or flower, so that a test can see it gone or hidden.</summary>
    public static GameObject animation;

    public static void Main(string[] args)
    {
        LoadScene(args);
        PrintBoard();
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>
    /// Builds the scene. Settings of the form name=value set AdController's public fields before Start, as
    /// Unity's inspector would. Static state of an earlier scene in this process is dropped.
    /// </summary>
    public static void LoadScene(params string[] settings)
    {
        AdController.controller = null;
        AdController ads = new GameObject("AdController").AddComponent<AdController>();
        foreach (string setting in settings)
        {
            string[] pair = setting.Split('=', 2);
            FieldInfo field = typeof(AdController).GetField(pair[0]);
            field.SetValue(ads, Convert.ChangeType(pair[1], field.FieldType));
        }
        new GameObject("InGameFBAd").AddComponent<InGameFBAd>();
        booster = new GameObject("BoosterAdManager").AddComponent<BoosterAdManager>();
        new GameObject("InitScript").AddComponent<InitScript>();
        GameObject sound = new GameObject("SoundBase");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundBase>().explosion = new AudioClip { name = "explosion" };
        new GameObject("LevelManager").AddComponent<LevelManager>().SpiralEffectPrefab = new GameObject("SpiralEffect");
        rocket = new GameObject("Rocket");
        rocket.SetActive(false);
        rocket.AddComponent<Rocket>();
        Engine.RunFrame();
    }

    /// <summary>
    /// Runs one command and the frames until nothing is in flight, then prints the board and the coins. An
    /// exception from a script is printed, as Unity's console would.
    /// </summary>
    public static void Execute(string line)
    {
        try
        {
            Command(line);
            Engine.RunUntilIdle();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        PrintBoard();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (string.Join(" ", words))
        {
            case "booster": booster.ShowBoosterAd(); return;
            case "banner show": AdController.controller.ShowAdmobBanner(); return;
            case "banner hide": AdController.controller.HideAdmobBanner(); return;
            case "banner destroy": AdController.controller.DestroyAdmobBanner(); return;
            case "interstitial": AdController.controller.ShowAdmobInterstitial(); return;
            case "fb banner": InGameFBAd.instance.LoadFBBanner(); return;
            case "fb hide": InGameFBAd.instance.HideBanner(); return;
            case "fb interstitial": InGameFBAd.instance.ShowFBInterstitial(); return;
            case "fb only": InGameFBAd.instance.ShowOnlyFBInterstitial(); return;
            case "rocket": rocket.SetActive(true); return;
        }
        Square square = words.Length == 3 && int.TryParse(words[1], out int col) && int.TryParse(words[2], out int row)
            ? LevelManager.THIS.GetSquare(col, row) : null;
        switch (square == null ? "" : words[0])
        {
            case "bomb": Animate<BoostAnimation>(square, BoostType.Bomb); return;
            case "color": Animate<BoostAnimation>(square, BoostType.Random_color); return;
            case "oldbomb": Animate<RandomColorAnimation>(square, BoostType.Bomb); return;
            case "oldcolor": Animate<RandomColorAnimation>(square, BoostType.Random_color); return;
            case "flower":
                GameObject flower = animation = new GameObject("Flower");
                flower.AddComponent<ParticleSystem>();
                flower.AddComponent<SpriteRenderer>();
                flower.AddComponent<Flower>().StartFly(square.transform.position);
                return;
        }
        Console.WriteLine("Unknown command, or a square off the board: " + line);
    }

    // A boost animation on the square, with its animation events delivered as Unity's animator would.
    static void Animate<T>(Square square, BoostType type) where T : Component, new()
    {
        LevelManager.THIS.ActivatedBoost = new Boost { type = type };
        animation = new GameObject(typeof(T).Name);
        animation.transform.position = square.transform.position;
        dynamic effect = animation.AddComponent<T>();
        effect.square = square;
        effect.ShowEffect();
        Engine.RunUntilIdle();
        effect.OnFinished(type);
    }

    /// <summary>
    /// A colour digit for each piece, a letter for a special piece, '.' for an empty square; then the coins.
    /// </summary>
    public static void PrintBoard()
    {
        LevelManager level = LevelManager.THIS;
        for (int row = 0; row < level.maxRows; row++)
        {
            string line = "";
            for (int col = 0; col < level.maxCols; col++)
            {
                Item item = level.GetSquare(col, row).item;
                line += item == null ? "." : item.currentType == ItemType.REGULAR ? item.color.ToString() : item.currentType.ToString().Substring(0, 1);
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("Coins: " + InitScript.Instance.coins);
    }
}
