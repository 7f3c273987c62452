// The host's part: builds a screen's objects, with the names the scripts look up and the
// project's components on them, as the engine would load them from the screen's scene.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Handed to Application.levels on every load, so both screens are known by name.
    /// </summary>
    public static readonly string[] levels = { "PlayerStaging", "Game" };

    /// <summary>The object at that path, made with its missing parents, and these components added.</summary>
    public static GameObject add(string path, params Type[] components)
    {
        // An object already at the path is reused, so a second add only adds the components the
        // object lacks, skipping any whose type name is already present.
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            int slash = path.LastIndexOf('/');
            // A new object takes the last path segment as its name. RectTransform is given only
            // here, at creation, and is never added later.
            go = new GameObject(path.Substring(slash + 1), components.Where(t => t == typeof(RectTransform)).ToArray());
            // Missing parents come from the same call, one level at a time: add("UI Root/Camera")
            // on an empty scene makes Camera, then makes UI Root and parents Camera to it.
            if (slash > 0) go.transform.SetParent(add(path.Substring(0, slash)).transform);
        }
        foreach (Type t in components.Where(t => t != typeof(RectTransform) && go.GetComponent(t.Name) == null)) go.AddComponent(t);
        return go;
    }

    public static T get<T>(string path) where T : class
    {
        // Adds T when it is missing, so get also creates the object and the component it returns.
        return add(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>A prefab: made in the scene, then handed to Resources and out of the scene.</summary>
    private static GameObject prefab(string path, string[] parts, params Type[] components)
    {
        // The root is made at the top level under the last segment, e.g. PopUp Window for
        // ListPrefab/PopUp Window, but it is registered under the full path.
        string name = path.Split('/').Last();
        GameObject root = add(name, components);
        foreach (string part in parts)
        {
            // Each part reads path:Type:Type, with its types looked up in the Game assembly and
            // then in Stubs. For example, PlayBtn/Label:UILabel:UILocalize makes
            // MapListItem/PlayBtn/Label with both components.
            string[] p = part.Split(':');
            add(name + "/" + p[0], p.Skip(1).Select(name => Type.GetType(name + ", Game") ?? Type.GetType(name + ", Stubs")).ToArray());
        }
        Resources.Register(path, root);
        return root;
    }

    /// <summary>A private field the editor would set.</summary>
    private static void serialized(object target, string field, object value)
    {
        // A wrong field name leaves GetField null, so SetValue fails with a null reference.
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
    }

    private static void common(string level)
    {
        // The level list is set and the level is loaded before Host.Clear runs and before any
        // object of the new screen is added.
        Application.levels = levels.ToList();
        Application.LoadLevel(level);
        Host.Clear();
        add("Main Camera", typeof(Camera), typeof(AudioSource), typeof(AudioPlaySource)).tag = "MainCamera";
        add("UI Root", typeof(AudioSource));
        add("UI Root/Canvas");
        add("UI Root/Camera", typeof(UICamera));
        add("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        add("LogsCanvas/LogDesciptionTxt", typeof(UILabel));
        add("LogsErrorCanvas/Sprite/Label", typeof(UILabel));
        // The log error and feedback panels start fully transparent.
        get<UIPanel>("LogsErrorCanvas").alpha = 0;
        get<UIPanel>("FeedbackThanks").alpha = 0;
        add("SendLogsBtn", typeof(EmailLogs));
    }

    public static void PlayerStaging()
    {
        common("PlayerStaging");
        // SaveGam is added to BackgroundImg first, and its references are filled below from
        // objects made here.
        SaveGam save = get<SaveGam>("BackgroundImg");
        add("BackgroundImg", typeof(DownloadMap), typeof(AudioSource), typeof(PlayBtnAudio));
        save.audioSource = get<AudioSource>("BackgroundImg");
        save.audioSource.clip = Resources.Load("Sound/popups") as AudioClip;
        save.logsCanvas = add("LogsCanvas");
        save.logsErrorCanvas = add("LogsErrorCanvas");
        save.selectMapCanvas = add("SelectMapCanvas");
        save.selectPlayersCanvas = add("SelectPlayerCanvas");
        save.choosePawn = add("ChoosePawn");
        // The six pawn sprites are named colorP1 to colorP6 after their objects; each then gets
        // PlayerPawnClickedd, and ChoosePawn starts hidden.
        for (int i = 1; i <= 6; i++) get<UISprite>("ChoosePawn/colorP" + i).spriteName = "colorP" + i;
        for (int i = 1; i <= 6; i++) add("ChoosePawn/colorP" + i, typeof(PlayerPawnClickedd));
        save.choosePawn.SetActive(false);

        DownloadMap download = get<DownloadMap>("BackgroundImg");
        download.downloadCanvas = add("DownloadCanvas", typeof(UIPanel));
        add("DownloadCanvas/percentComplete", typeof(UILabel));
        add("DownloadCanvas/DownloadProgress", typeof(UIProgressBar));
        // The download, no-internet and language panels all start inactive.
        download.downloadCanvas.SetActive(false);
        download.noInternet = add("NoInternet", typeof(UIPanel));
        add("NoInternet/InternetTxt", typeof(UILabel));
        download.noInternet.SetActive(false);
        download.chooseLanguage = add("ChooseLanguage", typeof(UIPanel));
        download.chooseLanguage.SetActive(false);

        // The map list item prefab, made from these parts, becomes the template that
        // AddMapListItem uses on the Maps grid.
        get<AddMapListItem>("SelectMapCanvas/Scroll View/Maps").mapPrefab = prefab("MapListItem",
            new[] { "Spacer:UISprite", "MapTxt:UILabel", "MapDescriptionTxt:UILabel", "MapSprite:UISprite", "MapSprite/NewRulesSprite:UISprite",
                "MapSprite/NewRulesSprite/NewRulesTxt:UILabel", "MaxPlayersNotification/MaxNumberPlayers:UILabel",
                "PlayBtn:UISprite:UIButton:SetMap:PlayListSoundsBtn", "PlayBtn/Label:UILabel:UILocalize",
                "InAppPriceNotification/InAppPriceLoadingSprite:UISprite", "InAppPriceNotification/InAppPriceTxt:UILabel" });
        add("SelectMapCanvas/Scroll View/Maps", typeof(UIGrid));
        add("SelectMapCanvas/Scroll View", typeof(UIPanel));
        add("SelectMapCanvas/AvailableMapsCountTxt", typeof(UILabel));
        add("SelectMapCanvas/ScrollIncentive", typeof(UILabel), typeof(TweenAlpha), typeof(ScrollIncentive));
        get<TweenAlpha>("SelectMapCanvas/ScrollIncentive").style = UITweener.Style.PingPong;
        // The incentive's private scrollViewPanel field is set to the Scroll View panel, as the
        // editor would set it.
        serialized(get<ScrollIncentive>("SelectMapCanvas/ScrollIncentive"), "scrollViewPanel", get<UIPanel>("SelectMapCanvas/Scroll View"));

        get<SelectPlayerListItems>("SelectPlayerCanvas/PlayerList").playerPrefab = prefab("PlayerRow",
            new[] { "PlayerColor:PlayerPawnClickedd", "PlayerColor/BackGroundColorImg/PlayerColorImg:UISprite" });
        add("SelectPlayerCanvas/AddPlayerBtn", typeof(PlayerListAddRemove));
        save.selectPlayersCanvas.SetActive(false);

        // Each option gets a ToggleOutput label under its first segment, a child named by its
        // second segment under the full path, and StartPos and EndPos 40 units apart. For example,
        // MusicOption gives OptionsPanel/MusicOption/MusicToggle/MusicImg/MusicToggle.
        foreach (string option in new[] { "MusicOption/MusicToggle/MusicImg", "EffectsOption/EffectsToggle/EffectsImg", "ColorBlindOption/EffectsToggle/EffectsImg" })
        {
            add("OptionsPanel/" + option.Split('/')[0] + "/ToggleOutput", typeof(UILabel));
            add("OptionsPanel/" + option + "/" + option.Split('/')[1]);
            add("OptionsPanel/" + option + "/StartPos").transform.localPosition = new Vector3(-20, 0, 0);
            add("OptionsPanel/" + option + "/EndPos").transform.localPosition = new Vector3(20, 0, 0);
        }
        add("OptionsPanel/AnimationTime/Slider", typeof(UISlider));
        add("OptionsPanel/CurrentPlayerTime/Slider", typeof(UISlider));
        add("OptionsPanel", typeof(OptionMenu));

        get<ExitMenu>("ExitMenuBtn").exitMenu = add("ExitMenu", typeof(UIWidget));
        // ExitMenu starts 200 units up and transparent, and TopCanvas sits 600 units up.
        add("ExitMenu").transform.localPosition = new Vector3(0, 200, 0);
        get<UIWidget>("ExitMenu").alpha = 0;
        add("TopCanvas").transform.localPosition = new Vector3(0, 600, 0);

        // The pop-up prefab keeps UIPanel and PopUpWindow on its root, and its private title and
        // message labels point at its own Title and Message children.
        PopUpWindow popUp = prefab("ListPrefab/PopUp Window", new[] { "Title:UILabel", "Message:UILabel" }, typeof(UIPanel), typeof(PopUpWindow)).GetComponent<PopUpWindow>();
        serialized(popUp, "titleLabel", popUp.transform.Find("Title").GetComponent<UILabel>());
        serialized(popUp, "messageLabel", popUp.transform.Find("Message").GetComponent<UILabel>());

        ResizeBtns resize = get<ResizeBtns>("ExitMenu");
        resize.b1 = get<UILabel>("ExitMenu/Buttons/YesLabel");
        resize.b2 = get<UILabel>("ExitMenu/Buttons/NoLabel");
        resize.b1.width = 180;
        resize.b2.width = 250;
        // LogicManager is added last, after every other object of this screen exists.
        add("LogicManager", typeof(LogicManager));
    }

    public static void Game()
    {
        common("Game");
        // The game screen's camera adds CamerRoll, sits at z -10 with orthographic size 10, and
        // holds GamePlay's log canvases.
        add("Main Camera", typeof(CamerRoll));
        add("Main Camera").transform.position = new Vector3(0, 0, -10);
        get<Camera>("Main Camera").orthographicSize = 10;
        get<GamePlay>("Main Camera").logsCanvas = add("LogsCanvas");
        get<GamePlay>("Main Camera").logsErrorCanvas = add("LogsErrorCanvas");
        // The map is 60 by 40 units and the bottom clouds are 60 by 6.
        get<RectTransform>("Map").rect = new Rect(0, 0, 60, 40);
        get<RectTransform>("BottomMapClouds").rect = new Rect(0, 0, 60, 6);
        // Makes seven action cards, each with a cost sprite and label and its own drag image.
        for (int i = 1; i <= 7; i++)
        {
            add("ActionCardCanvas/ActionCard" + i, typeof(UISprite), typeof(SelectActionCard));
            add("ActionCardCanvas/ActionCard" + i + "/CardCost", typeof(UISprite));
            add("ActionCardCanvas/ActionCard" + i + "/CardCost/Cost", typeof(UILabel));
            add("ActionCardCanvas/ActionCardDragImg" + i, typeof(UISprite));
        }
        add("ActionCardCanvas", typeof(DisablePanelRoll));
        add("ActionCardCanvas/TakeBtn", typeof(UIButton));
        add("ActionCardCanvas/TakePassBtn", typeof(UIButton));
        add("FinishTurn", typeof(UIButton)).GetComponent<UIButton>().isEnabled = false;
        add("Track", typeof(RotateRails));
        // Track carries RotateRails and is made the current track.
        TrackController.setCurrentTrack(add("Track"));
        add("RemoveTrackBtn", typeof(RemoveTrack));
    }
}
