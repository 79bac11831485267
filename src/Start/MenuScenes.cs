/*
 * The four small scenes: the main menu ("slash"), the map of New Bellona, the loading screen and the end credits.
 * Each builder creates what the Unity scene would hold under one UI root; widgets left unset are filled by the host,
 * named after their fields. The map's image is drawn as one block per district in the colour MapManager matches.
 */
using System.Linq;
using Scenario;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MenuScenes
{
    public static void Register()
    {
        Host.RegisterScene("slash", Slash);
        Host.RegisterScene("New Bellona", Map);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("endCredits", EndCredits);
    }

    static void Slash()
    {
        var ui = Root();
        Make("Managers", null, typeof(UISoundManager), typeof(KeyManager));
        var menu = Add<SplashManager>("Menu", ui);
        Buttons(menu, "btnNewGame", "New Game", "btnContinue", "Continue", "btnMap", "Map", "btnOptions", "Options", "btnCredits", "Credits", "btnQuit", "Quit");
        Clips(menu, "menuButton", "checkBox", "close");
        menu.optionsPanel = Options(ui);
        menu.creditsPanel = Credits(ui);
        menu.creditsPanel.btnHide = Button("btnHide", menu.creditsPanel.transform, "Close", null);
        menu.creditsPanel.btnHide.gameObject.AddComponent<ButtonQuit>().myPanels = new[] { menu.creditsPanel.gameObject };
        menu.creditsPanel.gameObject.SetActive(false);
        var feedback = Add<FeedbackPanel>("Feedback", ui);
        Buttons(feedback, "btnQuit", "Close", "btnSubmit", "Submit");
        feedback.gameObject.SetActive(false);
        Make("Feedback Listener", null, typeof(Mailer)).AddComponent<FeedbackListener>().feedbackPanel = feedback;
        Add<ScenarioDebug>("ScenarioDebug", ui);
    }

    // The city: the scenario panel with its buttons and check boxes, the map's layers, and the map read by colour.
    static void Map()
    {
        var ui = Root();
        Make("KeyManager", null, typeof(KeyManager));
        var panel = Add<ScenarioPanel>("Scenario", ui);
        Button("btnPlay", panel.transform, "Play", panel.Achieve);
        Button("btnMainMenu", panel.transform, "Main Menu", panel.MainMenu);
        Button("btnOptions", panel.transform, "Options", panel.Options);
        Check(panel, "chkSandbox", "Sandbox");
        Check(panel, "chkMillion", "$1,000,000");
        Clips(panel, "menuButton", "applyButton", "checkBox");
        panel.optionsPanel = Options(ui);
        var manager = Add<MapManager>("Map", ui);
        var layers = Make("layers", manager.transform).transform;
        panel.mapLayers = ScenarioManager.scenarios.Select(s => Add<Image>(s.GetMap(), layers)).ToList();
        manager.nguiCamera = ui.GetComponentInChildren<Camera>();
        manager.tooltip = Make("tooltip", manager.transform, typeof(UIWidget));
        manager.tooltipWidget = manager.tooltip.GetComponent<UIWidget>();
        manager.txtTooltip = Add<UILabel>("txtTooltip", manager.tooltip.transform);
        manager.tooltip.SetActive(false);

        // One texel per district in a grid, with a border of no district so that points off the map (the pointer at
        // rest in the middle of the screen, the buttons) match none.
        const int columns = 5, rows = 3, cell = 100;
        var districts = ScenarioManager.scenarios.Select(s => (IMapDistrict)s.GetSchool())
            .Concat(new IMapDistrict[] { NonResDistrict.airport, NonResDistrict.downtown, NonResDistrict.harbor, NonResDistrict.university }).ToArray();
        var texture = new Texture2D(columns + 2, rows + 2);
        manager.map = Add<Image>("map", manager.transform);
        manager.map.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        manager.map.sprite.name = "New Bellona";
        manager.map.rectTransform.rect = new Rect(-texture.width * cell / 2f, -texture.height * cell / 2f, texture.width * cell, texture.height * cell);
        var centre = manager.map.transform.position = new Vector3(Screen.width * 0.75f, Screen.height / 2, 0);
        for (int i = 0; i < districts.Length; i++)
        {
            int x = i % columns + 1, y = rows - i / columns;
            texture.SetPixel(x, y, districts[i].GetColor());
            Label(districts[i].GetName(), manager.map.transform, districts[i].GetName()).transform.position =
                centre + new Vector3((x + 0.5f - texture.width / 2f) * cell, (y + 0.5f - texture.height / 2f) * cell, 0);
        }
    }

    static void Loading()
    {
        var loading = Add<LoadingScreen>("Loading", Root());
        loading.sprites.Add(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)));
        loading.sprites[0].name = "background";
    }

    static void EndCredits()
    {
        var ui = Root();
        var screen = Make("Credits Screen", ui, typeof(AudioSource)).AddComponent<CreditsScreen>();
        screen.vox = new AudioClip("vox", 180f);
        screen.noVox = new AudioClip("noVox", 180f);
        screen.emptySpace = Host.Prefab(Make("emptySpace", null, typeof(UIWidget)));
        Credits(ui);
    }

    // The NGUI root with its camera, on the UI layer.
    static Transform Root()
    {
        var root = Make("UI Root", null, typeof(UIRoot));
        root.layer = LayerMask.NameToLayer("UI");
        Make("Camera", root.transform, typeof(Camera), typeof(UICamera));
        return root.transform;
    }

    // The options window, closed, with its language list, check boxes, buttons and three sub-windows.
    public static OptionsPanel Options(Transform parent)
    {
        var options = Add<OptionsPanel>("Options", parent);
        Add<UIPopupList>("drpLanguages", options.transform);
        Check(options, "chkTutorials", "Tutorials");
        Check(options, "chkMapToolbox", "Map toolbox");
        options.lblRestartMessage = Label("lblRestartMessage", options.transform, "Restart the game to change the language.").gameObject;
        Buttons(options, "btnBack", "Back", "btnReset", "Reset", "btnClearSave", "Clear Save", "btnShortcuts", "Key Bindings", "btnVideoSettings", "Video", "btnAudioSettings", "Audio");
        Clips(options, "menuButton", "slider", "reset");
        options.clearSave = Make("clearSave", options.transform);
        Label("Label", options.clearSave.transform, "Clear the save and start again?");
        options.btnClearSaveYes = Button("btnClearSaveYes", options.clearSave.transform, "Yes", null);
        options.btnClearSaveNo = Button("btnClearSaveNo", options.clearSave.transform, "No", null);
        options.keyBindings = Make("keyBindings", options.transform, typeof(UITable), typeof(UIScrollView)).AddComponent<KeyBindingsPanel>();
        options.keyBindings.GetComponent<UIScrollView>().verticalScrollBar = Add<UIScrollBar>("verticalScrollBar", options.keyBindings.transform);
        options.keyBindings.headerPrefab = Host.Prefab(Make("header", null, typeof(UILabel)));
        options.keyBindings.entryPrefab = Host.Prefab(Make("entry", null, typeof(UIWidget), typeof(KeyBindingEntry)));
        options.videoSettings = Add<VideoSettingsPanel>("videoSettings", options.transform);
        Check(options.videoSettings, "cameraOverlay", "Camera effects");
        options.audioSettings = Add<AudioSettingsPanel>("audioSettings", options.transform);
        foreach (var window in new OptionsSubPanel[] { options.keyBindings, options.videoSettings, options.audioSettings })
        {
            Buttons(window, "btnBack", "Back", "btnReset", "Reset");
            window.gameObject.SetActive(false);
        }
        options.clearSave.SetActive(false);
        options.gameObject.SetActive(false);
        return options;
    }

    // The credits list read from Data/Credits.xml: a scroll view holding the table, and the entry templates.
    static CreditsPanel Credits(Transform parent)
    {
        var credits = Add<CreditsPanel>("Credits", parent);
        credits.scroll = Make("scroll", credits.transform, typeof(SpringPanel)).AddComponent<UIScrollView>();
        credits.table = Add<UITable>("table", credits.scroll.transform);
        credits.entryPrefab = Host.Prefab(Make("entry", null, typeof(UIWidget), typeof(CreditsEntry)));
        credits.headerPrefab = Host.Prefab(Make("header", null, typeof(UIWidget), typeof(CreditsHeader)));
        credits.headerMinorPrefab = Host.Prefab(Make("headerMinor", null, typeof(UIWidget), typeof(CreditsHeader)));
        credits.artworkPrefab = Host.Prefab(Make("artwork", null, typeof(UIWidget), typeof(CreditsArtworkEntry)));
        return credits;
    }

    // Buttons under owner, each set to the field it is named after: pairs of field name and text.
    static void Buttons(Component owner, params string[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2) Set(owner, pairs[i], Button(pairs[i], owner.transform, pairs[i + 1], null));
    }

    static void Clips(Component owner, params string[] fields)
    {
        foreach (var field in fields) Set(owner, field, Clip(field));
    }

    // A check box set to owner's field: its label, and the tick ("fill") shown while it is ticked.
    static void Check(Component owner, string field, string text)
    {
        var box = Make(field, owner.transform, typeof(BoxCollider)).AddComponent<CheckBox>();
        Label("Label", box.transform, text);
        box.fill = Add<UISprite>("fill", box.transform).gameObject;
        box.fill.GetComponent<UISprite>().spriteName = "tick";
        Set(owner, field, box);
    }
}
