/*
 * Builds the zoo scene in code. Build makes one inactive root, adds the managers, then fills it
 * through BuildWindows, BuildWorld and BuildAssets, which hand the new objects and templates to
 * those managers, and activates the root only at the end. The WindowButtons and Animals tables
 * drive how many windows and animal kinds get made. The helpers at the bottom create named
 * children, buttons, labels, stats and skills, and reach private serialized fields by reflection.
 * root and assets are shared by every helper and are reset by each call to Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using ZalbeTro.Audio;
using ZalbeTro.GameManager;
using ZalbeTro.Save;
using static ZalbeTro.GameManager.GameButtons;

/// <summary>
/// The zoo scene, built in code as the scene file and the inspector would hold it: managers,
/// windows, the world and the assets. Art is blank placeholders.
/// </summary>
public static class ZooScene
{
    /// <summary>
    /// Layer for everything a tap can hit: the game's mask becomes 1 &lt;&lt; 8 = 256, and Tappable
    /// puts feeders and animal prefabs on layer 8.
    /// </summary>
    public const int TapLayer = 8;

    /// <summary>Each window and the GameButtons that MenuManager wires on it.</summary>
    static readonly Dictionary<WindowType, GameButtons[]> WindowButtons = new Dictionary<WindowType, GameButtons[]>
    {
        [WindowType.MainMenu] = new[] { Start, Options, PrivacyPolicy, License, CrossPromo, YouTube, MoreGames, RateUs },
        [WindowType.Shop] = new[] { Back, Next },
        [WindowType.Levels] = new[] { Back, Next },
        [WindowType.GameMode] = new[] { Back, Next },
        [WindowType.Difficult] = new[] { Back, Next },
        [WindowType.Game] = new[] { Pause, ButtonMap },
        [WindowType.Pause] = new[] { Close, Options, Menu, Restart, CrossPromo, YouTube, MoreGames, RateUs },
        [WindowType.Settings] = new[] { Close },
        [WindowType.Licenses] = new[] { Close, MoreGames, RateUs },
        [WindowType.RateUs] = new[] { Close },
        [WindowType.NoMoney] = new[] { Close },
        [WindowType.Win] = new[] { Next, Options, Shop, Menu, Restart },
        [WindowType.Lose] = new[] { Options, Shop, Menu, Restart, MoreGames, RateUs },
        [WindowType.PopupMap] = new[] { Close },
        [WindowType.SetFlagLoad] = new GameButtons[0],
        [WindowType.InfoUI] = new GameButtons[0],
        [WindowType.FoodUI] = new GameButtons[0],
    };

    /// <summary>The animals: id (as in the Unit sheet), name, class, gender stat (0: none), adult.</summary>
    static readonly (int id, string name, int gender, bool adult)[] Animals =
    {
        (1, "Lion", 1, true), (2, "Lioness", 2, true), (3, "Lion cub", 0, false),
        (4, "Zebra", 1, true), (5, "Zebra mare", 2, true), (6, "Zebra foal", 0, false),
    };

    /// <summary>
    /// Set at the start of Build and read by all the builders below. Program registers Build for
    /// both scene indexes, so each load replaces them with a fresh tree.
    /// </summary>
    static Transform root;
    static Transform assets;

    public static void Build()
    {
        // The root stays inactive while it is filled. Unity wakes components on an inactive object
        // only when it is activated, so no manager's Awake or Init runs before its fields are set.
        root = new GameObject("Scene").transform;
        root.gameObject.SetActive(false);
        assets = Child(root, "Assets").transform;
        // Assets stays inactive even after the root is activated, so the templates and effects
        // under it never wake in place.
        assets.gameObject.SetActive(false);

        GameObject managers = Child(root, "Managers");
        ConcreteMenuManager menu = managers.AddComponent<ConcreteMenuManager>();
        managers.AddComponent<SaveManager>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        // An empty clip of 4410 samples at 44100 Hz is 0.1 s long; the Buy clip's 22050 samples
        // give 0.5 s.
        audio.sounds.Add(AudioClip.Create("Click", 4410, 1, 44100, false));
        audio.sounds.Add(AudioClip.Create("Buy", 22050, 1, 44100, false));
        managers.AddComponent<CMDataUpdate>();
        managers.AddComponent<CMBalanceManager>();
        managers.AddComponent<BootLoader>();
        managers.AddComponent<NavigationBaker>();
        GamePlayController game = managers.AddComponent<GamePlayController>();
        ShopManager shop = managers.AddComponent<ShopManager>();

        BuildWindows(menu, game, shop);
        BuildWorld(game);
        BuildAssets(game, shop);

        root.gameObject.SetActive(true);
    }

    static void BuildWindows(ConcreteMenuManager menu, GamePlayController game, ShopManager shop)
    {
        GameObject canvas = Child(root, "Canvas", typeof(RectTransform));
        canvas.AddComponent<WindowManager>();
        CanvasManager labels = canvas.AddComponent<CanvasManager>();
        var windows = new Dictionary<WindowType, Window>();
        foreach (var entry in WindowButtons)
        {
            GameObject w = Child(canvas.transform, entry.Key.ToString(), typeof(RectTransform));
            // Every window starts hidden and is shown only through its Window component.
            w.SetActive(false);
            w.AddComponent<CanvasGroup>();
            Window window = w.AddComponent<Window>();
            window.windowType = entry.Key;
            window.animRect = (RectTransform)w.transform;
            window.animShow = AnimTypeShow.FadeInPop;
            window.animHide = AnimTypeHide.FadeOutPop;
            foreach (GameButtons type in entry.Value)
            {
                // The window's GameButtons buttons get no listener here; per the table's summary,
                // MenuManager wires them. A window mapped to an empty array gets none.
                window.buttons[type] = Button(w.transform, type.ToString(), null);
            }
            windows[entry.Key] = window;
        }

        // SetFlagLoad has no GameButtons, so its two buttons call SetLoadFlag directly: true for
        // NewGame, false for Continue.
        Button(windows[WindowType.SetFlagLoad].transform, "NewGame", () => menu.SetLoadFlag(true));
        Button(windows[WindowType.SetFlagLoad].transform, "Continue", () => menu.SetLoadFlag(false));

        Transform gameWindow = windows[WindowType.Game].transform;
        Button(gameWindow, "Shop", windows[WindowType.Shop].ShowWindow);
        // Program.Tap sets Input.mousePosition and then clicks this button, so CastAsk runs with
        // the pointer at the tapped point.
        Button(gameWindow, "Tap", game.CastAsk);
        // Showing the game window again, for example after Pause, always unpauses.
        windows[WindowType.Game].onShow.AddListener(() => menu.SetPause(false));
        // UpdateScreenMoney writes the money to every label in currText, so the game and shop
        // Money labels both follow it.
        menu.currText.Add(Text(gameWindow, "Money"));
        menu.currText.Add(Text(windows[WindowType.Shop].transform, "Money"));
        labels.countText = Text(gameWindow, "Count");
        labels.cashText = Text(gameWindow, "Cash");
        labels.cashGroup = labels.cashText.gameObject.AddComponent<CanvasGroup>();
        // The income label starts invisible. DoAnimationCash sets alpha to 1 and then fades it
        // back to 0.
        labels.cashGroup.alpha = 0;
        labels.statusBar = Child(gameWindow, "Status").AddComponent<NonSimpleBar>();
        labels.statusBar.image = Child(labels.statusBar.transform, "Fill", typeof(RectTransform)).AddComponent<Image>();
        ((RectTransform)labels.statusBar.image.transform).offsetMax = new Vector2(200, 20);
        labels.statusBar.activeStar = Sprite("StarOn");
        labels.statusBar.nonActiveStar = Sprite("StarOff");
        // Five star images, Star1 to Star5, in the order the bar receives them.
        for (int i = 0; i < 5; i++)
        {
            labels.statusBar.starGroup.Add(Child(labels.statusBar.transform, "Star" + (i + 1)).AddComponent<Image>());
        }

        Transform infoWindow = windows[WindowType.InfoUI].transform;
        InfoScreen info = infoWindow.gameObject.AddComponent<InfoScreen>();
        // The one InfoScreen lives on the InfoUI window and is handed to the game controller.
        game.infoScreen = info;
        info.image = Child(infoWindow, "Picture").AddComponent<Image>();
        info.nameText = Text(infoWindow, "Name");
        info.saleText = Text(infoWindow, "Price");
        info.barContent = Child(infoWindow, "Bars").transform;
        info.barPrefab = Child(info.barContent, "Bar").AddComponent<FilledBar>();
        info.barPrefab.fillImage = Child(info.barPrefab.transform, "Fill").AddComponent<Image>();
        info.barPrefab.icon = Child(info.barPrefab.transform, "Icon").AddComponent<Image>();
        // Only the Sell button is kept on the screen. Pet and Feed are reached only through their
        // listeners.
        info.saleButton = Button(infoWindow, "Sell", info.OnSaleClick);
        Button(infoWindow, "Pet", info.OnHappyClick);
        Button(infoWindow, "Feed", info.OnFoodClick);

        windows[WindowType.NoMoney].gameObject.AddComponent<SimplePopup>();

        Transform items = Child(windows[WindowType.Shop].transform, "Animals").transform;
        Transform skills = Child(windows[WindowType.Shop].transform, "Upgrades").transform;
        Transform food = Child(windows[WindowType.FoodUI].transform, "Food").transform;
        // The shop's content parents and templates are private serialized fields, so they are set
        // by reflection.
        Set(shop, "contentParentItems", items);
        Set(shop, "contentParentSkills", skills);
        Set(shop, "contentParentFood", food);
        Set(shop, "prefabObj", ShopEntry(items));
        Set(shop, "prefabFoodObj", ShopEntry(food));
        SkillItemObject skillEntry = Child(skills, "Upgrade").AddComponent<SkillItemObject>();
        skillEntry.nameText = Text(skillEntry.transform, "Name");
        skillEntry.levelText = Text(skillEntry.transform, "Level");
        skillEntry.costText = Text(skillEntry.transform, "Cost");
        skillEntry.icon = Child(skillEntry.transform, "Icon").AddComponent<Image>();
        skillEntry.upgradeBtn = Button(skillEntry.transform, "Upgrade", null);
        Set(shop, "prefabSkillObj", skillEntry);
    }

    /// <summary>
    /// Builds a template entry inside its own content list. Its buttons get listeners only when
    /// ShopItemObject.Init runs on a clone.
    /// </summary>
    static ShopItemObject ShopEntry(Transform content)
    {
        ShopItemObject entry = Child(content, "Item").AddComponent<ShopItemObject>();
        entry.nameText = Text(entry.transform, "Name");
        entry.costText = Text(entry.transform, "Cost");
        entry.icon = Child(entry.transform, "Icon").AddComponent<Image>();
        // Stored as a GameObject; ShopItemObject.Init fetches the Button from it with
        // GetComponent.
        entry.buyBtn = Button(entry.transform, "Buy", null).gameObject;
        entry.selectBtn = Button(entry.transform, "Select", null);
        entry.upgradeBtn = Button(entry.transform, "Upgrade", null);
        return entry;
    }

    static void BuildWorld(GamePlayController game)
    {
        GameObject camera = Child(root, "Camera");
        // The camera sits 50 units above the origin.
        camera.transform.position = new Vector3(0, 50, 0);
        game.gameCamera = camera.AddComponent<Camera>();
        game.mask = 1 << TapLayer;
        game.happyClickValue = 1;
        game.moneyTimeRewardValue = 10;
        game.maxAnimal = 6;
        game.happyK = 0.5f;
        game.names.AddRange(new[] { "Leo", "Nala", "Simba", "Zara", "Marty", "Kiara", "Stripe", "Dot", "Sunny", "Bongo" });

        // Two feeders: id 0 at (-8, 0, -8) and id 1 at (8, 0, -8). Each is tagged Food, sits on
        // the tap layer and starts free.
        foreach (var (id, position) in new[] { (0, new Vector3(-8, 0, -8)), (1, new Vector3(8, 0, -8)) })
        {
            GameObject feeder = Tappable(root, "Feeder" + id, "Food", position);
            EatPoint eatPoint = feeder.AddComponent<EatPoint>();
            eatPoint.id = id;
            eatPoint.isFree = true;
            eatPoint.effect = Child(feeder.transform, "Empty");
        }
        GameObject lake = Child(root, "Lake");
        // Nothing here keeps a reference to the lake; only its tag and its position mark it.
        lake.tag = "Lake";
        lake.transform.position = new Vector3(0, 0, 12);

        // Three spawn transforms, Spawn0 to Spawn2, at the origin and at (±4, 0, 4).
        game.spawnPoints = new[] { new Vector3(0, 0, 0), new Vector3(-4, 0, 4), new Vector3(4, 0, 4) }
            .Select((p, i) => { Transform t = Child(root, "Spawn" + i).transform; t.position = p; return t; }).ToArray();
        game.inOutEffect = Child(assets, "InOutEffect");

        game.parentLocation = Child(root, "Locations").transform;
        // Location1 to Location3 go under parentLocation, each with a Location and a
        // NavMeshSurface. A component-free LocationNR sibling is also added directly under the
        // root.
        for (int i = 1; i <= 3; i++)
        {
            GameObject location = Child(game.parentLocation, "Location" + i);
            location.AddComponent<Location>();
            location.AddComponent<NavMeshSurface>();
            game.locationPrefabs.Add(location);
            Child(root, "Location" + i + "R");
        }
    }

    static void BuildAssets(GamePlayController game, ShopManager shop)
    {
        // Arguments are id, min, max, start value and bar. Happy starts at 3 in 1..5, so
        // GetProcent gives (3 - 1) / (5 - 1) = 0.5. These stat and skill objects are shared by
        // every animal kind; UnitObject.Start copies them per animal.
        Stat happy = Stat("Happy", 1, 5, 3, true);
        Stat hunger = Stat("Hunger", 1, 5, 2, true);
        Stat age = Stat("Age", 0, 100, 100, true);
        var move = new MoveParametr { state = 1, speed = 2, chance = 50 };
        var stay = new MoveParametr { state = 0, speed = 0, chance = 30 };
        // Five inactive effect objects under assets, named name1 to name5.
        GameObject[] Effects(string name) => Enumerable.Range(1, 5).Select(i => Child(assets, name + i)).ToArray();

        // The number after each name is cdTime. For a skill UnitObject.Update ticks without
        // isAlwaysUse, it is the wait in seconds between checks: Happy is checked every 10 s.
        Skill[] common =
        {
            Skill<Move>("Move", 1, s => { s.walkRadius = 6; s.stayDuration = 3; s.moveParametrs.AddRange(new[] { move, stay }); }),
            Skill<Hunger>("Hunger", 0, s => s.fatStat = hunger),
            Skill<Eat>("Eat", 2, s => { s.fatStat = hunger; s.procentUselessEat = 0.3f; s.castRange = 1; s.moveParametr = move; s.animatorState = 3; s.hungryEffect = Effects("Hungry"); }),
            Skill<StatChanger>("Happy", 10, s => { s.stat = happy; s.statChangeValue = -1; }),
            Skill<Fun>("Fun", 5, s => { s.funStat = happy; s.fatStat = hunger; s.funPrefab = Child(assets, "Fun"); s.smiles = Effects("Smile"); }),
            Skill<Grow>("Grow", 0, s => { s.growStat = age; s.fatStat = hunger; s.deathComeEffect = Child(assets, "DeathComes"); }),
            Skill<Sale>("Sale", 0, s => s.animatorState = 4),
            Skill<Progress>("Progress", 5, s => { s.age = age; s.animatorState = 5; }),
            Skill<RandomLakeMove>("LakeMove", 4, s => { s.procentUselessEat = 0.2f; s.distance = 30; s.castRange = 1; s.moveParametr = move; s.animatorState = 6; }),
        };
        Skill love = Skill<Love>("Love", 3, s =>
        {
            // This Gender stat is a separate instance from an adult's own Gender stat, and its
            // value is 0, Neutral.
            s.happyStat = happy; s.gender = Stat("Gender", 0, 2, 0, false); s.procent = 0.5f; s.loveDistance = 1.5f;
            s.pregnantTime = 30; s.moveParametr = move; s.lovePrefab = Child(assets, "Hearts");
        });
        Skill death = Skill<Death>("Death", 0, s => { s.deathStat = age; s.animatorState = 7; });

        foreach (var (id, name, gender, adult) in Animals)
        {
            Unit unit = ScriptableObject.CreateInstance<Unit>();
            unit.ID = id;
            unit.itemName = name;
            unit.sprite = Sprite(name);
            // The prefab sits under assets, tagged Unit and on the tap layer, so taps can hit
            // spawned animals.
            unit.prefab = Tappable(assets, name, "Unit", Vector3.zero);
            unit.prefab.AddComponent<Animator>();
            UnitObject unitObject = unit.prefab.AddComponent<UnitObject>();
            // UnitObject.SetState writes the State integer only when this animator is assigned.
            unitObject.animator = unit.prefab.GetComponent<Animator>();
            // Hunger is the Hunger skill's own stat, which it adds to the unit.
            unit.stats.AddRange(new[] { happy, age });
            unit.skills.AddRange(common);
            if (adult)
            {
                // Only adults get a Gender stat (1 Male, 2 Female) and the Love and Death skills.
                // Cubs have neither.
                unit.stats.Add(Stat("Gender", 0, 2, gender, false));
                unit.skills.AddRange(new[] { love, death });
            }
            game.generalPool.Add(unit);
        }

        foreach (var (id, name) in new[] { (11, "Meat"), (12, "Hay") })
        {
            ShopItemFood item = ScriptableObject.CreateInstance<ShopItemFood>();
            item.ID = id;
            item.itemName = name;
            item.sprite = Sprite(name);
            ((List<ShopItemFood>)Get(shop, "shopItemsFood")).Add(item);
        }

        SkillItem zooLevel = ScriptableObject.CreateInstance<SkillItem>();
        zooLevel.ID = 21;
        zooLevel.stringId = "ZooLvl";
        zooLevel.itemName = "Zoo level";
        zooLevel.sprite = Sprite("ZooLvl");
        // Written by reflection, so the zoo level starts at 1 without going through any setter.
        Set(zooLevel, "currentValue", 1);
        shop.skillItems.Add(zooLevel);
    }

    static Stat Stat(string id, float min, float max, float value, bool bar)
    {
        Stat stat = ScriptableObject.CreateInstance<Stat>();
        // stat.name and stringId match, and Unit.GetStatByName looks stats up by stringId.
        stat.name = id;
        stat.stringId = id;
        stat.maxValue = max;
        Set(stat, "minValue", min);
        // Set writes the field directly. The start value is not clamped by SetValue and fires no
        // valueChanged or valueisMin.
        Set(stat, "value", value);
        // Stats made without a bar, like Gender, keep a null spriteBar.
        stat.spriteBar = bar ? Sprite(id + "Bar") : null;
        stat.spriteIcon = Sprite(id + "Icon");
        return stat;
    }

    static T Skill<T>(string name, float cdTime, Action<T> setup) where T : Skill
    {
        T skill = ScriptableObject.CreateInstance<T>();
        skill.name = name;
        // Unit.GetSkillByName matches on skillName. setup runs on the template before any animal
        // copies it.
        skill.skillName = name;
        skill.cdTime = cdTime;
        setup(skill);
        return skill;
    }

    /// <summary>An object the tap's ray can hit: a collider on the tap layer, tagged.</summary>
    static GameObject Tappable(Transform parent, string name, string tag, Vector3 position)
    {
        GameObject tappable = Child(parent, name);
        tappable.tag = tag;
        tappable.layer = TapLayer;
        tappable.transform.position = position;
        // A radius of 1 gives the tap's ray a sphere of diameter 2 to hit.
        tappable.AddComponent<SphereCollider>().radius = 1;
        return tappable;
    }

    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        // Passing false keeps the child's local values, so it sits at its parent's position until
        // moved. Under an inactive parent, it is inactive in the hierarchy too.
        child.transform.SetParent(parent, false);
        return child;
    }

    static Button Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        Button button = Child(parent, name).AddComponent<Button>();
        // A null onClick leaves the button bare, so MenuManager or an Init method can wire it
        // later.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text Text(Transform parent, string name) => Child(parent, name).AddComponent<Text>();

    static Sprite Sprite(string name) => new Sprite { name = name };

    static object Get(object target, string field) => Field(target, field).GetValue(target);

    /// <summary>Sets a serialized field the way the inspector does, private ones included.</summary>
    static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>
    /// Instance fields are looked up on the object's runtime type. A private field declared only in
    /// a base class is not found, so Field returns null and Get or Set would throw.
    /// </summary>
    static FieldInfo Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
}
