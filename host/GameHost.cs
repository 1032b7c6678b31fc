// The start: does the engine's part for the game's scripts, on the stand-ins in stubs/. It builds
// the scenes and prefabs the scripts load (art is blank placeholders), runs frames of a fixed step
// from lines of standard input and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost {
    public const float FRAME_TIME = 0.05f;
    private static readonly KeyCode[] NO_KEYS = new KeyCode[0];

    public static void Main(string[] args) {
        // The first argument names the scene to open, Title when none is given; the second seeds
        // the random state. The seed is parsed before the loop's catch, so a seed that is not a
        // number ends the run with a FormatException.
        Start(args.Length > 0 ? args[0] : SceneNames.Title, args.Length > 1 ? int.Parse(args[1]) : (int?)null);
        // The state is printed once before any input line, then again after every line, even one
        // that failed.
        Console.WriteLine(Describe());
        string line;
        // Reading stops at the end of standard input, where ReadLine gives null.
        while ((line = Console.ReadLine()) != null) {
            try {
                RunLine(line);
            } catch (FormatException e) {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Describe());
        }
    }

    public static void Start(string sceneName, int? seed) {
        FrameLoop.Reset();
        if (seed.HasValue) {
            // The random state is set only when a seed is given.
            UnityEngine.Random.InitState(seed.Value);
        }
        // Prefabs are registered before the scene loads, because the scene's scripts load them
        // from Resources.
        RegisterPrefabs();
        // The builders are put in the table before LoadScene, which makes the named scene's
        // objects from it.
        SceneManager.sceneBuilders[SceneNames.Title] = BuildTitle;
        SceneManager.sceneBuilders[SceneNames.Gameplay] = BuildGameplay;
        SceneManager.LoadScene(sceneName);
        // One tick of zero time, then one of a full frame, so the scene has run once before Main
        // first describes it.
        FrameLoop.Tick(0f, NO_KEYS);
        FrameLoop.Tick(FRAME_TIME, NO_KEYS);
    }

    // "wait S" lets S seconds pass; otherwise key names are held for a frame, or for S seconds with
    // "for S" at the end, and then released for a frame.
    public static void RunLine(string line) {
        // Empty entries are dropped, so repeated spaces make no empty key names. An empty line
        // gives no words: one frame with nothing held, then the release frame, two frames in all.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a line of exactly two words starting with "wait" is a wait; any other line is read
        // as key names.
        if (words.Length == 2 && words[0] == "wait") {
            Frames(Seconds(words[1]), NO_KEYS);
            return;
        }
        int frames = 1;
        // There must be at least one word before "for". A line "for 2" has only two words, so both
        // are read as key names.
        if (words.Length > 2 && words[words.Length - 2] == "for") {
            // For example, "W for 1.5" gives 1.5 / 0.05 = 30 frames with W held, then one frame
            // released.
            frames = Seconds(words[words.Length - 1]);
            words = words.Take(words.Length - 2).ToArray();
        }
        // Every word is parsed before any frame runs, so one unknown name aborts the whole line
        // with no frames. Enum.TryParse is case-sensitive, and it also accepts a plain number as
        // the enum value with that number.
        KeyCode[] keys = words.Select(word => Enum.TryParse(word, out KeyCode key) ? key : throw new FormatException("unknown key: " + word)).ToArray();
        Frames(frames, keys);
        // This release frame means a key named on two lines in a row is let go in between and
        // pressed anew.
        Frames(1, NO_KEYS);
    }

    private static int Seconds(string text) {
        // The invariant culture makes "0.5" parse with a dot on any machine. The result is rounded
        // to whole frames: 0.01 s gives 0 frames, and a negative time gives none.
        return (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) / FRAME_TIME);
    }

    private static void Frames(int count, KeyCode[] keys) {
        for (int i = 0; i < count; i++) {
            FrameLoop.Tick(FRAME_TIME, keys);
        }
    }

    /// <summary>
    /// Each section appears only when its object exists, so the same text serves both scenes: the
    /// scene name, the title page, the HUD, the field grid, and then the sounds.
    /// </summary>
    public static string Describe() {
        var text = new StringBuilder("[" + SceneManager.activeSceneName + "]\n");
        GameObject title = GameObject.Find("Title");
        if (title != null) {
            Sprite page = title.GetComponent<Image>().sprite;
            // A missing sprite prints as "-".
            text.AppendLine("page: " + (page == null ? "-" : page.name));
        }
        GameObject hud = GameObject.Find("Hud");
        if (hud != null) {
            text.Append("time " + Text(hud, "Timer"));
            for (int p = 1; p <= 2; p++) {
                GameObject panel = GameObject.Find("PlayerHud" + p);
                Slider energy = ObjectUtils.GetChildByName(panel.transform, "Energy").GetComponent<Slider>();
                // Hearts counts how many of the Heart1 to HeartN children, with N = MAX_HEALTH,
                // are active. Energy is printed with two decimals, and the icon part is empty when
                // the icon has no sprite.
                text.Append($" | P{p} {Text(panel, "MoneyText")} hearts {Enumerable.Range(1, Farmer.MAX_HEALTH).Count(i => Child(panel, "Heart" + i).activeSelf)}"
                    + $" energy {energy.value:0.00} {Child(panel, "Fill").GetComponent<Image>().color} icon {Child(panel, "Icon").GetComponent<Image>().sprite?.name}");
            }
            text.AppendLine();
            // Victory counts as shown only at full scale, so no winner line is printed while it is
            // still smaller.
            if (Child(hud, "Victory").transform.localScale.x >= 1f) {
                text.AppendLine("winner: " + Text(hud, "WinnerText"));
            }
        }
        GameObject fieldObject = GameObject.Find("Field");
        // Tiles is checked as well as the object, so a Field whose grid is not made yet prints no
        // grid.
        FieldTile[,] tiles = fieldObject == null ? null : fieldObject.GetComponent<Field>().Tiles;
        if (tiles != null) {
            // The highest row is printed first, so row 0 is at the bottom and columns run left to
            // right. Tiles is indexed column first.
            for (int row = Field.NUM_ROWS - 1; row >= 0; row--) {
                for (int col = 0; col < Field.NUM_COLS; col++) {
                    text.Append(Cell(tiles[col, row]));
                }
                text.AppendLine();
            }
        }
        // The list is cleared after printing, so each description names only the sounds played
        // since the previous one.
        text.Append("sounds: " + string.Join(", ", AudioSource.played));
        AudioSource.played.Clear();
        return text.ToString();
    }

    // Three signs a tile: who stands there (1, 2, a for an animal), the crop's phase and the item
    // lying there, each shown by the tile's own sign when there is none.
    private static string Cell(FieldTile tile) {
        // The tile type's numeric value picks a sign from this five-character string, so the
        // type's values must stay within 0 to 4.
        char ground = " .,,#"[(int)tile.Type];
        Farmer farmer = tile.GetOccupantByType(EntityType.Farmer) as Farmer;
        // Player index 0 shows as '1' and index 1 as '2'. A farmer hides an animal on the same
        // tile.
        char occupant = farmer != null ? (char)('1' + farmer.PlayerIndex) : tile.GetOccupantByType(EntityType.Animal) != null ? 'a' : ground;
        char crop = tile.HasCrop ? char.ToLower(tile.Crop.Phase.ToString()[0]) : ground;
        // Only the first letter is shown, so Wallet and WeddingRing both show as 'w'.
        char item = tile.Item != null ? char.ToLower(tile.Item.Type.ToString()[0]) : ground;
        // Each cell is four characters wide: three signs and a space.
        return "" + occupant + crop + item + " ";
    }

    private static string Text(GameObject parent, string name) {
        return Child(parent, name).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// The search goes through all descendants, depth first, so a name must be unique under the
    /// parent. A panel has one "Fill", the one under Energy.
    /// </summary>
    private static GameObject Child(GameObject parent, string name) {
        return ObjectUtils.GetChildByName(parent.transform, name).gameObject;
    }

    private static GameObject NewChild(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        // Setting the parent makes the child a descendant that GetChildByName can find.
        child.transform.parent = parent.transform;
        return child;
    }

    // Fills a serialized field, as the scene or prefab would.
    private static void Set(object target, string field, object value) {
        // Only non-public instance fields declared on the target's own type are found. A
        // misspelled name makes GetField give null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static Sprite Blank(string name) {
        // Describe prints only this name for pages and icons.
        return new Sprite { name = name };
    }

    private static void BuildTitle() {
        // Describe finds the title by this name.
        GameObject title = new GameObject("Title");
        TitleSceneDirector director = title.AddComponent<TitleSceneDirector>();
        Set(director, "_image", title.AddComponent<Image>());
        Set(director, "_sourceImages", new List<Sprite> { Blank("Page1"), Blank("Page2"), Blank("Page3") });
    }

    private static void BuildGameplay() {
        new GameObject("Field").AddComponent<Field>();
        GameObject hud = new GameObject("Hud");
        NewChild(hud, "Timer").AddComponent<TextMeshProUGUI>();
        // WinnerText sits under Victory, but the deep search still finds it from the HUD.
        NewChild(NewChild(hud, "Victory"), "WinnerText").AddComponent<TextMeshProUGUI>();
        for (int p = 1; p <= 2; p++) {
            GameObject panel = NewChild(hud, "PlayerHud" + p);
            PlayerHud playerHud = panel.AddComponent<PlayerHud>();
            // One heart per point of MAX_HEALTH, the same range Describe counts.
            Set(playerHud, "_hearts", Enumerable.Range(1, Farmer.MAX_HEALTH).Select(i => NewChild(panel, "Heart" + i)).ToArray());
            // One icon per class, in the order of CHARACTER_CLASS_NAMES.
            Set(playerHud, "_animalSprites", GameProperties.CHARACTER_CLASS_NAMES.Select(c => Blank(c + "Icon")).ToArray());
            Set(playerHud, "_animalIcon", NewChild(panel, "Icon").AddComponent<Image>());
            GameObject energy = NewChild(panel, "Energy");
            energy.AddComponent<Slider>();
            NewChild(energy, "Fill").AddComponent<Image>();
            Gradient gradient = new Gradient();
            // The colour keys are red at 0, yellow at 0.33 and green at 1. Describe prints the
            // Fill colour.
            gradient.colorKeys = new[] { new GradientColorKey(new Color(1f, 0f, 0f), 0f), new GradientColorKey(new Color(1f, 1f, 0f), 0.33f), new GradientColorKey(new Color(0f, 1f, 0f), 1f) };
            Set(playerHud, "_energyGradient", gradient);
            GameObject money = NewChild(panel, "Money");
            money.AddComponent<Slider>().maxValue = Farmer.MAX_MONEY;
            NewChild(money, "MoneyText").AddComponent<TextMeshProUGUI>().text = "$0 / $100";
        }
        GameplaySceneDirector director = new GameObject("GameplaySceneDirector").AddComponent<GameplaySceneDirector>();
        // The director is made after the HUD, so its reference can be set here.
        Set(director, "_hud", hud.AddComponent<GameHud>());
    }

    private static void RegisterPrefabs() {
        GameObject crop = new GameObject("Crop");
        NewChild(crop, "Sprout");
        GameObject growthBar = NewChild(crop, "GrowthBar");
        growthBar.AddComponent<CropGrowthBar>();
        // CropGrowthBar.Initialize looks up this "Fill" child.
        NewChild(growthBar, "Fill");
        // There is one plant per CropType name. Plant also registers each one under
        // Prefabs/Plants.
        Set(crop.AddComponent<Crop>(), "_plants", Enum.GetNames(typeof(CropType)).Select(Plant).ToArray());
        Resources.Register("Prefabs/Items/Crop", crop);

        foreach (ItemType type in Enum.GetValues(typeof(ItemType))) {
            GameObject itemObject = new GameObject(type.ToString());
            Item item = itemObject.AddComponent<Item>();
            Set(item, "_type", type);
            // Only the two animal products are picked up by stepping on them; every other item is
            // lost-and-found.
            bool isProduct = type == ItemType.MilkBottle || type == ItemType.Truffle;
            Set(item, "_collectionMethod", isProduct ? ItemCollectionMethod.PickUp : ItemCollectionMethod.LostAndFound);
            Resources.Register("Prefabs/Items/" + type, itemObject);
        }

        // Classes missing from this table get a null product, so their animals leave nothing after
        // eating.
        var products = new Dictionary<string, string> { { "Cow", "Prefabs/Items/MilkBottle" }, { "Pig", "Prefabs/Items/Truffle" } };
        // Fall and Idle have no events.
        var clips = new List<AnimationClip> { Clip(FarmerAnimations.Fall, null, null), Clip(FarmerAnimations.Idle, null, null) };
        foreach (string name in new[] { FarmerAnimations.Search, FarmerAnimations.Water, FarmerAnimations.Fertilize, FarmerAnimations.Harvest, FarmerAnimations.Remove, FarmerAnimations.Attack }) {
            // These six get the impact event at 0.3 s and the end event at 0.6 s.
            clips.Add(Clip(name, "OnAnimationImpact", "OnReturnToIdle"));
        }
        foreach (string name in new[] { FarmerAnimations.Special, FarmerAnimations.Hurt, FarmerAnimations.Collect }) {
            // These three get only the end event.
            clips.Add(Clip(name, null, "OnReturnToIdle"));
        }
        foreach (string charClass in GameProperties.CHARACTER_CLASS_NAMES) {
            GameObject animal = new GameObject(charClass);
            // This load needs the item prefabs registered by the loop above.
            Set(animal.AddComponent<Animal>(), "_productPrefab", products.ContainsKey(charClass) ? Resources.Load(products[charClass]) : null);
            Resources.Register("Prefabs/Animals/" + charClass, animal);
            GameObject farmerObject = new GameObject(charClass + "Farmer");
            Farmer farmer = farmerObject.AddComponent<Farmer>();
            // The same clip objects are shared by every farmer prefab.
            farmerObject.AddComponent<Animator>().clips.AddRange(clips);
            // Special and Super are two Summon components that send the same animal.
            // Summon.StartSummon tells them apart by comparing itself with farmer.Super.
            farmer.Special = farmerObject.AddComponent<Summon>();
            farmer.Super = farmerObject.AddComponent<Summon>();
            Set(farmer.Special, "_animalPrefab", animal);
            Set(farmer.Super, "_animalPrefab", animal);
            Resources.Register("Prefabs/Farmers/" + charClass + "Farmer", farmerObject);
        }
    }

    private static GameObject Plant(string name) {
        GameObject plant = new GameObject(name);
        plant.AddComponent<Renderer>();
        Resources.Register("Prefabs/Plants/" + name, plant);
        return plant;
    }

    // A clip of 0.6 s: the impact event halfway, the end event at its end.
    private static AnimationClip Clip(string name, string impactEvent, string endEvent) {
        var events = new List<AnimationEvent>();
        if (impactEvent != null) {
            events.Add(new AnimationEvent { time = 0.3f, functionName = impactEvent });
        }
        if (endEvent != null) {
            events.Add(new AnimationEvent { time = 0.6f, functionName = endEvent });
        }
        return new AnimationClip { name = name, length = 0.6f, events = events.ToArray() };
    }
}
