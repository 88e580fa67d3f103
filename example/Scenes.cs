// What Unity's scene files would hold: each builder creates the objects its scene's scripts expect
// and sets the inspector fields they read, nothing else.
using System.Collections.Generic;
using System.Reflection;
using MapGen;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Scene builders keyed by the names that Engine.LoadScene is called with. Each builder creates
/// objects, adds components, and wires inspector fields and button listeners. Behaviour is left to
/// the scripts themselves.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first Engine.LoadScene call. A scene can be loaded only by one of these
    /// three strings.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Init", BuildInit);
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("World", BuildWorld);
    }

    /// <summary>
    /// The start-up scene holds nothing but one object carrying the Init script.
    /// </summary>
    public static void BuildInit()
    {
        new GameObject("Init").AddComponent<Init>();
    }

    /// <summary>
    /// One canvas holds two screens. The "Press any key" hint starts visible and MainPanel starts
    /// hidden. IntroSequenceBackground's two private array fields receive the hint object and the
    /// main panel.
    /// </summary>
    public static void BuildMenu()
    {
        Transform canvas = MakeCanvas();

        GameObject pressAnyKey = Ui("PressAnyKey", canvas);
        Text("Hint", pressAnyKey.transform, "Press any key");

        GameObject mainPanel = Ui("MainPanel", canvas);
        // Starts inactive, so the Menu component, the Play and Quit buttons and the seed input
        // under it stay inactive until something activates MainPanel.
        mainPanel.SetActive(false);
        Menu menu = mainPanel.AddComponent<Menu>();
        Button("Play", mainPanel.transform).onClick.AddListener(menu.Play);
        Button("Quit", mainPanel.transform).onClick.AddListener(menu.Quit);

        GameObject verse = Ui("VerseSeedInput", mainPanel.transform);
        // VerseSeedInput gets four digit labels, a name field, a ready marker with its text, and a
        // MakeVerse button. All of them are children of the same VerseSeedInput object.
        VerseSeedInput seedInput = verse.AddComponent<VerseSeedInput>();
        seedInput.digit1 = Text("Digit1", verse.transform);
        seedInput.digit2 = Text("Digit2", verse.transform);
        seedInput.digit3 = Text("Digit3", verse.transform);
        seedInput.digit4 = Text("Digit4", verse.transform);
        seedInput.verseNameInput = Ui("VerseName", verse.transform).AddComponent<TMP_InputField>();
        seedInput.readyObject = Ui("Ready", verse.transform);
        Text("ReadyText", seedInput.readyObject.transform, "Seed ready");
        Button("MakeVerse", verse.transform).onClick.AddListener(seedInput.MakeVerse);

        GameObject intro = Ui("IntroBackground", canvas);
        IntroSequenceBackground background = intro.AddComponent<IntroSequenceBackground>();
        // These fields are private inspector fields, so Set looks them up by name. The strings
        // must match the field names in IntroSequenceBackground exactly.
        Set(background, "shitToDisable", new[] { pressAnyKey });
        Set(background, "shitToEnable", new[] { mainPanel });
    }

    /// <summary>
    /// AssetManager is added first because MapBox.Awake reads AssetManager.Instance when it lays
    /// the planet.
    /// </summary>
    public static void BuildWorld()
    {
        new GameObject("AssetManager").AddComponent<AssetManager>();

        // (50, 30) is the middle of a 100 by 60 cell area. That is the grid MapBox lays with its
        // default width 20, height 12 and planetScale 5.
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(50f, 30f, -410f); // actors are drawn at z = -398.9, in front of it
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // The orthographic size is half the view height in world units, so 40 units of map show
        // from top to bottom.
        camera.orthographicSize = 20f;
        cameraObject.AddComponent<Playa>();
        cameraObject.AddComponent<Spacey>();

        new GameObject("Globals").AddComponent<Globals>();
        new GameObject("Calenda").AddComponent<Calenda>();

        MapBox map = new GameObject("MapBox").AddComponent<MapBox>();
        map.tilemap = TilemapObject("Tilemap", map.transform);

        NationGrid nationGrid = new GameObject("NationGrid").AddComponent<NationGrid>();
        nationGrid.nationTilemap = TilemapObject("NationTilemap", nationGrid.transform);
        // One runtime-created Tile with no sprite serves as the no-man's-land tile.
        nationGrid.nomanslandTile = ScriptableObject.CreateInstance<Tile>();

        new GameObject("Nature").AddComponent<Nature>();
        new GameObject("TreeManager").AddComponent<TreeManager>();
        new GameObject("BuildingManager").AddComponent<BuildingManager>();
        new GameObject("ResourceDropManager").AddComponent<ResourceDropManager>();
        new GameObject("ActorManager").AddComponent<ActorManager>();
        new GameObject("SpeciesManager").AddComponent<SpeciesManager>();
        new GameObject("NationManager").AddComponent<NationManager>();
        new GameObject("GodpowersManager").AddComponent<GodpowersManager>();

        RenderModeSystem renderModes = new GameObject("RenderModeSystem").AddComponent<RenderModeSystem>();
        // The render mode system shares the MapBox tilemap. Its FarView object needs a
        // SpriteRenderer because MapBox.Start puts the far-view sprite on that renderer.
        renderModes.shortTilemap = map.tilemap;
        renderModes.bitchballs = new GameObject("FarView");
        renderModes.bitchballs.AddComponent<SpriteRenderer>();
        renderModes.farModeZoom = 30f;
        renderModes.testy = true;

        new GameObject("Discord").AddComponent<Discord>();
        new GameObject("DebugMenu").AddComponent<DebugMenu>();
        new GameObject("ActorDebugOverlay").AddComponent<ActorDebugOverlay>().mainCamera = camera;

        Transform canvas = MakeCanvas();
        Transform prefabs = Ui("Prefabs", canvas).transform;
        prefabs.gameObject.SetActive(false); // templates stay asleep; their clones are active

        // Tabs needs a button row and one content panel that also serves as the content root. It
        // also needs three templates from the inactive Prefabs object: a container, a tab button
        // and a power button.
        Tabs tabs = Ui("Tabs", canvas).AddComponent<Tabs>();
        tabs.tabButtonPanel = Ui("TabButtons", tabs.transform).transform;
        tabs.tabContentPanel = (RectTransform)Ui("TabContent", tabs.transform).transform;
        tabs.tabContentPanel.sizeDelta = new Vector2(500f, 800f);
        tabs.tabContentRoot = tabs.tabContentPanel;
        GameObject container = Ui("TabContainer", prefabs);
        // Builds TabContainer/Panel/Panel, two nested empty panels under the container template.
        Ui("Panel", Ui("Panel", container.transform).transform);
        tabs.tabContainerPrefab = container;
        GameObject tabButton = Ui("TabButton", prefabs);
        tabButton.AddComponent<Button>();
        tabButton.AddComponent<Image>();
        tabButton.AddComponent<TooltipTarget>();
        tabs.tabButtonPrefab = tabButton;
        Button powerButton = Button("PowerButton", prefabs);
        powerButton.gameObject.AddComponent<CoolButton>();
        powerButton.gameObject.AddComponent<TooltipTarget>();
        // The power button template holds Image/Icon, and the Image component sits on the inner
        // Icon object, not on the object named Image.
        Ui("Icon", Ui("Image", powerButton.transform).transform).AddComponent<Image>();
        tabs.buttonPrefab = powerButton;

        // The tooltip panel lives on its own nested Canvas. The 300 by 120 panel holds a title
        // label and a description label.
        Tooltips tooltips = Ui("Tooltips", canvas).AddComponent<Tooltips>();
        tooltips.tooltipCanvas = Ui("TooltipCanvas", tooltips.transform).AddComponent<Canvas>();
        tooltips.tooltipPanel = (RectTransform)Ui("TooltipPanel", tooltips.tooltipCanvas.transform).transform;
        tooltips.tooltipPanel.sizeDelta = new Vector2(300f, 120f);
        tooltips.titleText = Text("TooltipTitle", tooltips.tooltipPanel);
        tooltips.descriptionText = Text("TooltipDescription", tooltips.tooltipPanel);

        // Each MakeWindow call below appends to windows.windows, so the list ends up holding the
        // actor, species and exit windows in that order.
        Windows windows = Ui("Windows", canvas).AddComponent<Windows>();
        windows.tabs = tabs;

        Window actorWindow = MakeWindow("actor", windows);
        // Every ActorWindow field points at a child of the window's animated panel. The name
        // field's end-of-edit event calls back into the window.
        ActorWindow actor = actorWindow.gameObject.AddComponent<ActorWindow>();
        Transform actorPanel = actorWindow.animatedPanel;
        actor.actorAssetName = Text("ActorAssetName", actorPanel);
        actor.actorAge = Text("ActorAge", actorPanel);
        actor.activity = Text("ActorActivity", actorPanel);
        actor.fame = Text("ActorEmotion", actorPanel);
        actor.hp = Text("ActorHP", actorPanel);
        actor.lvl = Text("ActorLevel", actorPanel);
        actor.kids = Text("ActorKids", actorPanel);
        actor.kills = Text("ActorKills", actorPanel);
        actor.nameInput = Ui("ActorName", actorPanel).AddComponent<TMP_InputField>();
        actor.nameInput.onEndEdit.AddListener(actor.OnNameEdited);
        actor.actorImage = Ui("ActorImage", actorPanel).AddComponent<Image>();
        actor.inventoryPanel = (RectTransform)Ui("Inventory", actorPanel).transform;
        Button("SpeciesButton", actorPanel).onClick.AddListener(actor.OpenSpeciesWindow);

        Window speciesWindow = MakeWindow("species", windows);
        SpeciesWindow species = speciesWindow.gameObject.AddComponent<SpeciesWindow>();
        Transform speciesPanel = speciesWindow.animatedPanel;
        species.creationDate = Text("SpeciesCreated", speciesPanel);
        species.memberCount = Text("SpeciesMembers", speciesPanel);
        species.traitCount = Text("SpeciesTraits", speciesPanel);
        species.speciesNameInput = Ui("SpeciesName", speciesPanel).AddComponent<TMP_InputField>();
        species.speciesNameInput.onEndEdit.AddListener(species.OnSpeciesNameEdited);
        species.bodyPanel = Ui("Body", speciesPanel).transform;
        species.brainPanel = Ui("Brain", speciesPanel).transform;
        species.attitudePanel = Ui("Attitude", speciesPanel).transform;
        species.chaosPanel = Ui("Chaos", speciesPanel).transform;
        species.dnaPanel = Ui("DNA", speciesPanel).transform;
        // The trait button template also sits under the inactive Prefabs object. SpeciesWindow
        // holds its SpeciesTraitButton component, whose icon is an Image on the same object.
        Button traitButton = Button("TraitButton", prefabs);
        species.traitButtonPrefab = traitButton.gameObject.AddComponent<SpeciesTraitButton>();
        species.traitButtonPrefab.icon = traitButton.gameObject.AddComponent<Image>();

        Window exitWindow = MakeWindow("exit", windows);
        // The exit window gets its own Menu component only so that its Quit method can be wired to
        // the Quit button.
        Button("Quit", exitWindow.animatedPanel).onClick.AddListener(exitWindow.gameObject.AddComponent<Menu>().Quit);

        CalendaUI calendar = Ui("CalendaUI", canvas).AddComponent<CalendaUI>();
        Image dayBar = Ui("DayBar", calendar.transform).AddComponent<Image>();
        dayBar.rectTransform.sizeDelta = new Vector2(200f, 20f);
        // CalendaUI keeps these fields private, so Set assigns them by name. The day bar is a 200
        // by 20 image.
        Set(calendar, "dayBarFill", dayBar);
        Set(calendar, "dateText", Text("Date", calendar.transform));
        Set(calendar, "yearText", Text("Year", calendar.transform));

        NationUI nationUI = Ui("NationUI", canvas).AddComponent<NationUI>();
        // MakeCanvas added the Canvas component to this Transform's object, so this lookup finds
        // it.
        nationUI.canvas = canvas.GetComponent<Canvas>();
        GameObject nameplate = Ui("Nameplate", prefabs);
        nationUI.nameplatePrefab = nameplate.AddComponent<NationNameplate>();
        nationUI.nameplatePrefab.label = Text("NationLabel", nameplate.transform);
    }

    /// <summary>
    /// Creates a window named by its id, with a Panel child as its animated panel and a Close
    /// button wired to CloseButton. It then registers the window in the Windows list. Callers add
    /// their own content under animatedPanel.
    /// </summary>
    private static Window MakeWindow(string id, Windows windows)
    {
        GameObject go = Ui(id, windows.transform);
        Window window = go.AddComponent<Window>();
        window.id = id;
        window.animatedPanel = (RectTransform)Ui("Panel", go.transform).transform;
        Button("Close", window.animatedPanel).onClick.AddListener(window.CloseButton);
        windows.windows.Add(window);
        return window;
    }

    /// <summary>
    /// The root canvas is sized to the screen as it is at build time.
    /// </summary>
    private static Transform MakeCanvas()
    {
        GameObject go = Ui("Canvas", null);
        go.AddComponent<Canvas>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return go.transform;
    }

    /// <summary>
    /// Adding RectTransform replaces the object's Transform, which is why callers can cast
    /// .transform to RectTransform. SetParent with false keeps local position, rotation and scale
    /// rather than world values. A null parent leaves the object at the scene root.
    /// </summary>
    private static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The text defaults to empty, so most labels show nothing until their script fills them.
    /// </summary>
    private static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static Button Button(string name, Transform parent) => Ui(name, parent).AddComponent<Button>();

    /// <summary>
    /// Tilemap objects are built with a plain Transform instead of Ui and always take a parent.
    /// </summary>
    private static Tilemap TilemapObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<TilemapRenderer>();
        return go.AddComponent<Tilemap>();
    }

    // an inspector field the script keeps private ([SerializeField])
    private static void Set(object target, string field, object value)
    {
        // With these flags GetField finds public or private instance fields declared on the
        // runtime type, but not private fields of a base class. A name that matches nothing makes
        // GetField return null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
