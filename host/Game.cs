// The scenes the engine would load, built as the Unity scenes set them up: "Root" (the game) and "Gacha" (the gacha test scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Gamelogic.Grids;
using Gamelogic.Grids.Hexario;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Array fields that Wire fills, keyed by field name, with their lengths. Each element becomes
    /// a child named after the field plus its index, e.g. leaderNames0 to leaderNames4. Array
    /// fields not listed are left alone.
    /// </summary>
    static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
    {
        { "leaderNames", 5 }, { "leaderScores", 5 },
        { "missionsNumber", 3 }, { "missionsCheckmark", 3 }, { "missionsHex", 3 }, { "missionsDesc", 3 },
    };

    /// <summary>
    /// Tears down every existing object and clears the paused flag, so a second call starts afresh.
    /// The data directory is created if missing and stored as an absolute path, and streaming
    /// assets point into names.zip in jar-URL form. With a scene name, that registered scene loads;
    /// otherwise a Startup object with StartupController starts the game. Half a second of the
    /// player loop and one more frame then run before returning.
    /// </summary>
    public static void Start(string dataDir, int? seed, string scene = null)
    {
        Object.DestroyAll();
        Commands.paused = false;
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Screen.SetResolution(1080, 1920, true);
        Application.streamingAssetsPath = "jar:file://" + Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "names.zip") + "!/assets";
        Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Without a seed the random state is left untouched.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        SceneManager.RegisterScene("Root", BuildRoot);
        SceneManager.RegisterScene("Gacha", BuildGacha);
        if (scene != null)
            SceneManager.LoadScene(scene);
        else
            new GameObject("Startup").AddComponent<StartupController>();
        PlayerLoop.Run(0.5f);
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Parents without keeping world position, so the local transform stays at its defaults. An
    /// inactive node also keeps every child added later inactive until the node itself is
    /// activated.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(Transform parent, string name) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// UI nodes carry a RectTransform, which Make hands out when a field asks for one.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        var go = Node(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    // The UI objects a component names: each unset serialized field gets a child of that name holding that component.
    static void Wire(Component owner, Func<string, Transform> placeOf = null)
    {
        foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            // Only fields Unity would serialize are filled: public ones or those marked
            // SerializeField.
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
            var type = field.FieldType;
            // placeOf picks the parent from the field name; a null answer, or no placeOf at all,
            // uses the owner itself.
            var parent = placeOf?.Invoke(field.Name) ?? owner.transform;
            // Listed arrays are rebuilt even if already set. Other fields are filled only when
            // their type is a non-abstract Unity object type and the field is still null, so
            // anything assigned before Wire is kept.
            if (type.IsArray && ArraySizes.TryGetValue(field.Name, out var size))
            {
                var array = Array.CreateInstance(type.GetElementType(), size);
                for (var i = 0; i < size; i++) array.SetValue(Make(type.GetElementType(), field.Name + i, parent), i);
                field.SetValue(owner, array);
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && field.GetValue(owner) as Object == null)
                field.SetValue(owner, Make(type, field.Name, parent));
        }
    }

    /// <summary>
    /// GameObject, RectTransform and Transform fields get the new node or its transform. Any other
    /// type is added as a component, and sliders and buttons also get a child named Text carrying a
    /// Text component.
    /// </summary>
    static object Make(Type type, string name, Transform parent)
    {
        var go = Ui(name, parent);
        if (type == typeof(GameObject)) return go;
        if (type == typeof(RectTransform)) return go.GetComponent<RectTransform>();
        if (type == typeof(Transform)) return go.transform;
        var component = go.AddComponent(type);
        if (component is Slider || component is Button) Ui("Text", go.transform).AddComponent<Text>();
        return component;
    }

    static SpawnPool Pool(string name, Transform parent)
    {
        var pool = Add<SpawnPool>(parent, name);
        // The pool's name matches its object's name, e.g. "PillPool".
        pool.poolName = name;
        return pool;
    }

    /// <summary>
    /// Builds a player from several parts. The controller gets a fixed speed, score multiplier and
    /// radius, alongside an FSM and an input of the given type. The Head sits on the Sensor layer
    /// with a kinematic body and a radius-12 circle collider. The Trail has a line renderer and a
    /// disabled edge collider, and the Avatar holds skin, stroke and arrow sprites beside a Name
    /// label.
    /// </summary>
    static GameObject Player<TController, TInput>(string name, Transform parent) where TController : PlayerController where TInput : InputController
    {
        var go = Node(name, parent);
        var controller = go.AddComponent<TController>();
        controller.speed = 120;
        controller.scoreMultiplier = 1;
        controller.initialRadius = 1;
        // Reads the DeathParticles template from Prefabs, so BuildRoot must create it before
        // building any player.
        controller.deathParticlesPrefab = Prefabs.Find("DeathParticles").gameObject;
        go.AddComponent<PlayerFSM>();
        go.AddComponent<TInput>();

        var head = Node("Head", go.transform);
        head.tag = "Head";
        head.layer = LayerMask.NameToLayer("Sensor");
        head.AddComponent<Rigidbody2D>().isKinematic = true;
        head.AddComponent<CircleCollider2D>().radius = 12;
        head.AddComponent<HeadController>();

        var trail = Node("Trail", go.transform);
        trail.tag = "Trail";
        trail.layer = LayerMask.NameToLayer("Sensor");
        trail.AddComponent<LineRenderer>();
        trail.AddComponent<EdgeCollider2D>().enabled = false;
        trail.AddComponent<TrailController>();

        var avatar = Node("Avatar", head.transform).AddComponent<AvatarController>();
        avatar.avatarSprite = Add<SpriteRenderer>(avatar.transform, "Skin");
        avatar.avatarStrokeSprite = Add<SpriteRenderer>(avatar.transform, "Stroke");
        avatar.avatarArrowSprite = Add<SpriteRenderer>(avatar.transform, "Arrow");
        Add<TextMesh>(head.transform, "Name");
        return go;
    }

    /// <summary>
    /// Template holder set by BuildRoot; because it is inactive, the templates under it do not run.
    /// </summary>
    static Transform Prefabs;

    static void BuildRoot()
    {
        // Root starts inactive and is activated only at the end, so component Awake and OnEnable
        // calls come after all references are wired.
        var root = Node("Root", null, false);
        Prefabs = Node("Prefabs", root.transform, false).transform;

        Node("DeathParticles", Prefabs).AddComponent<ParticleSystem>();
        var cell = Node("Cell", Prefabs).AddComponent<SpriteCell>();
        Add<SpriteRenderer>(cell.transform, "Sprite");
        var edge = Node("MapEdge", Prefabs);
        edge.tag = "MapEdge";
        edge.layer = LayerMask.NameToLayer("Sensor");
        edge.AddComponent<EdgeCollider2D>();
        edge.AddComponent<MapEdge>();
        var pill = Node("Pill", Prefabs).AddComponent<Pill>();
        pill.gameObject.AddComponent<CircleCollider2D>().radius = 15;
        pill.speedMultiplier = 1.5f;
        Add<SpriteRenderer>(pill.transform, "Sprite");
        // A copy of the finished Pill, so it keeps the collider and sprite child; it then gets its
        // own multipliers, speed 1 and score 2.
        var scorePill = Object.Instantiate(pill.gameObject, Prefabs).GetComponent<Pill>();
        scorePill.name = "ScorePill";
        scorePill.speedMultiplier = 1f;
        scorePill.scoreMultiplier = 2f;

        var players = Node("Players", root.transform).AddComponent<PlayerPoolController>();
        Pool("PlayerPool", players.transform);
        // The AI template sits under Prefabs, while the main player lives under Players.
        var ai = Player<AIPlayerController, AIInputController>("AI", Prefabs);
        ai.AddComponent<AIFSM>();
        var aiInput = ai.GetComponent<AIInputController>();
        aiInput.updatePerSecond = 60;
        aiInput.pathScaleMin = 20;
        aiInput.pathScaleMax = 40;
        aiInput.targetDelta = 25;
        var sensor = Add<SensorController>(ai.transform, "Sensor");
        sensor.radius = 3;
        sensor.probingAngle = 30;
        players.aiPrefab = ai;
        var main = Player<MainPlayerController, UserInputController>("MainPlayer", players.transform);
        main.AddComponent<KillsWithinTimeFSM>();
        players.mainPlayer = main.GetComponent<MainPlayerController>();

        // The camera is a child of the main player's Head, so it moves with the head; z -10 puts
        // it in front of the 2D scene.
        var camera = Node("Main Camera", main.transform.Find("Head")).AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = 400;
        camera.transform.localPosition = new Vector3(0, 0, -10);

        var pools = Node("Pools", root.transform);
        Pool("ParticlePool", pools.transform);
        Pool("PillPool", pools.transform);

        var map = Node("Map", root.transform);
        var builder = map.AddComponent<HexarioPointyHexTileGridBuilder>();
        builder.CellPrefab = cell;
        builder.Size = 40;
        builder.GridShape = PointyHexTileGridBuilder.Shape.Hexagon;
        var mapController = map.AddComponent<MapController>();
        mapController.playerPoolController = players;
        // The map and the player pool hold references to each other.
        players.mapController = mapController;
        mapController.mapEdgesController = Add<MapEdgesController>(root.transform, "Edges");
        mapController.mapEdgesController.mapEdgePrefab = edge;
        mapController.mapCameraController = Add<MapCameraController>(root.transform, "Map Camera");
        mapController.mapCameraController.gameObject.AddComponent<Camera>().orthographic = true;
        var pills = Add<PillPoolController>(root.transform, "Pills");
        pills.mapController = mapController;
        pills.pillPrefabs = new[] { pill.gameObject, scorePill.gameObject };

        var canvas = Node("UI", root.transform);
        canvas.AddComponent<RectTransform>();
        var ui = canvas.AddComponent<RootController>();
        ui.mapController = mapController;
        var back = canvas.AddComponent<BackButtonController>();
        var panels = new Dictionary<string, Panel>();
        foreach (var name in new[] { "main", "help", "gamePlay", "gameOver" })
            panels[name] = Ui(name, canvas.transform).AddComponent<Panel>();
        foreach (var name in new[] { "skins", "options", "secret", "news", "stats", "shop", "bonus", "missions", "controls", "credits" })
            panels[name] = Ui(name, canvas.transform).AddComponent<Panel>();
        foreach (var panel in panels.Values) panel.gameObject.SetActive(false);
        ui.main = panels["main"]; ui.help = panels["help"]; ui.gamePlay = panels["gamePlay"]; ui.gameOver = panels["gameOver"];
        back.mainmenuPanel = ui.main; back.gameoverPanel = ui.gameOver; back.helpPanel = ui.help;
        back.skinsPanel = panels["skins"]; back.optionsPanel = panels["options"]; back.secretPanel = panels["secret"];
        back.newsPanel = panels["news"]; back.statsPanel = panels["stats"]; back.shopPanel = panels["shop"];
        back.bonusPanel = panels["bonus"]; back.missionsPanel = panels["missions"]; back.controlsPanel = panels["controls"];
        back.creditsPanel = panels["credits"];

        // Assigned before Wire(ui), which only fills null fields, so this indicator stays under
        // gamePlay. gachaController and the four panels are likewise set beforehand.
        ui.pillIndicator = Ui("pillIndicator", ui.gamePlay.transform).AddComponent<PillIndicator>();
        Wire(ui.pillIndicator);
        var minimap = Ui("Minimap", canvas.transform).AddComponent<MinimapController>();
        minimap.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        Wire(minimap);
        mapController.minimapController = minimap;

        var gacha = BuildGacha(root.transform);
        ui.gachaController = gacha;

        Wire(ui, field =>
        {
            // Field name prefixes choose the panel. Continue fields go into continuePanel once
            // that field has been made, otherwise into gamePlay like player and leader fields.
            // gameOver (any case), last, best and end fields go to gameOver, bonus fields to the
            // bonus panel, and the rest to main. continuePanel itself lands in gamePlay, since it
            // is still null when reached.
            if (field.StartsWith("continue") && ui.continuePanel != null) return ui.continuePanel.transform;
            if (field.StartsWith("player") || field.StartsWith("leader") || field.StartsWith("continue")) return ui.gamePlay.transform;
            if (field.StartsWith("gameOver", StringComparison.OrdinalIgnoreCase) || field.StartsWith("last") || field.StartsWith("best") || field.StartsWith("end")) return ui.gameOver.transform;
            if (field.StartsWith("bonus")) return panels["bonus"].transform;
            return ui.main.transform;
        });
        // Hidden after wiring, because Make leaves every new node active.
        ui.continuePanel.SetActive(false);
        ui.playerHalo.gameObject.SetActive(false);
        // missionsNumber has the three slots set in ArraySizes, labelled 1 to 3.
        for (var i = 0; i < ui.missionsNumber.Length; i++) ui.missionsNumber[i].text = (i + 1).ToString();
        ui.mainmenuNameField.gameObject.name = "mainmenuNameField";

        var buttons = Ui("ButtonPanel", canvas.transform).AddComponent<ButtonPanelController>();
        buttons.buttonPanel = Ui("buttonPanel", buttons.transform).AddComponent<Panel>();
        Wire(buttons);
        buttons.buttonPanel.gameObject.SetActive(false);

        var article = Ui("Article", panels["news"].transform).AddComponent<Article>();
        Wire(article);
        article.url = "https://hexar.io/news";
        article.title = "Welcome to Hexar.io";

        var skins = panels["skins"].gameObject.AddComponent<CustomizationController>();
        // One swatch per ColorType value, named swatch plus the value and tagged with that colour.
        skins.swatches = Enum.GetValues(typeof(ColorType)).Cast<ColorType>().Select(color =>
        {
            var swatch = Ui("swatch" + color, skins.transform);
            swatch.AddComponent<ImageColorType>().color = color;
            return swatch.AddComponent<Image>();
        }).ToArray();
        var skinItem = Ui("SkinItem", Prefabs).AddComponent<SkinListItem>();
        skinItem.customizationController = skins;
        Wire(skinItem);
        skins.skinPrefab = skinItem.gameObject;
        var baseItem = Ui("BaseItem", Prefabs).AddComponent<BaseListItem>();
        baseItem.customizationController = skins;
        Wire(baseItem);
        // Moves the price text under the price tag; Wire had put it beside the tag.
        baseItem.basePriceText.transform.SetParent(baseItem.basePriceTag.transform, false);
        skins.basePrefab = baseItem.gameObject;
        // Wired after swatches, skinPrefab and basePrefab are set, so those are kept.
        Wire(skins);
        var defaultSkin = Ui("DefaultSkin", skins.transform).AddComponent<DefaultSkin>();
        Wire(defaultSkin);
        // Uses mainSkinBase, which Wire(ui) created.
        Ui("Juice", ui.main.transform).AddComponent<JuiceColor>().sprite = ui.mainSkinBase;

        root.SetActive(true);
    }

    /// <summary>
    /// Builds the gacha machine under parent: a camera with shake, a spawn point between (-2, 4)
    /// and (2, 6), ball, explosion and dispenser nodes, tuning values, a ball spawn pool and four
    /// ball templates. The Gacha node is created inactive, and neither builder activates it.
    /// </summary>
    static GachaController BuildGacha(Transform parent)
    {
        var go = Node("Gacha", parent, false);
        var gacha = go.AddComponent<GachaController>();
        gacha.gachaCam = Add<Camera>(go.transform, "GachaCamera");
        gacha.gachaCam.gameObject.AddComponent<Thinksquirrel.CShake.CameraShake>();
        gacha.spawnPointController = Add<SpawnPointController>(go.transform, "SpawnPoint");
        gacha.spawnPointController.minimum = new Vector2(-2, 4);
        gacha.spawnPointController.maximum = new Vector2(2, 6);
        gacha.ballPool = Node("Balls", go.transform);
        gacha.explosionPoint = Node("ExplosionPoint", go.transform).transform;
        gacha.ballDispenser = Node("Dispenser", go.transform).transform;
        gacha.explosionForce = 10;
        gacha.explosionForceClaimPercent = 0.5f;
        gacha.minRandomPercent = 0.5f;
        gacha.maxRandomPercent = 1f;
        gacha.spawnCount = 8;
        gacha.spawnMaxWaitTime = 0.1f;
        Pool("GachaBallPool", go.transform);
        var prefabs = Node("BallPrefabs", go.transform, false).transform;
        // Templates in rarity order: common, uncommon, rare, epic.
        gacha.ballPrefabs = new GachaBall[]
        {
            Ball<GachaBall_Common>(prefabs), Ball<GachaBall_Uncommon>(prefabs), Ball<GachaBall_Rare>(prefabs), Ball<GachaBall_Epic>(prefabs)
        };
        return gacha;
    }

    static GachaBall Ball<T>(Transform parent) where T : GachaBall
    {
        // Each template is named after its class and gets drag 2, a 0.5 collider radius and a
        // Sprite child.
        var go = Node(typeof(T).Name, parent);
        go.AddComponent<Rigidbody2D>().drag = 2;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        Add<SpriteRenderer>(go.transform, "Sprite");
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The "Gacha" scene: a GachaRoot holding GachaRootController and the gacha machine, activated
    /// once wired.
    /// </summary>
    static void BuildGacha()
    {
        var root = Node("GachaRoot", null, false);
        var controller = root.AddComponent<GachaRootController>();
        controller.gachaController = BuildGacha(root.transform);
        root.SetActive(true);
    }
}
