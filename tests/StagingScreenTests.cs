/*
 * Drives the PlayerStaging scene through GameObject.Find paths, covering the map list, adding
 * players and picking colours, options, button sounds, the pop-up window, the exit menu, the
 * scroll hint and label widths. The constructor sets English and effects on, zeroes SaveGam.colors
 * and loads the scene, then steps Host for half a second. Animations are checked by stepping
 * Host.RunFor between calls.
 */
using UnityEngine;
using Xunit;

public class StagingScreenTests : GameTest
{
    public StagingScreenTests()
    {
        PlayerPrefs.SetString("Language", "English");
        PlayerPrefs.SetInt("OptionsEffects", 1);
        // colors is static, so it is reset for each test. The assertions show it holds one 0 or 1
        // per colour, marking which of the six are taken.
        SaveGam.colors = new int[6];
        Scenes.PlayerStaging();
        Host.RunFor(0.5f);
    }

    /// <summary>
    /// GameObject.Find returns null for a path it can't match, so a missing object throws here and
    /// fails the test.
    /// </summary>
    private static T get<T>(string path) where T : class
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    [Fact]
    public void MapListShowsThreeMapsAndTheBuyRow()
    {
        Assert.Equal("Available maps: 3", get<UILabel>("AvailableMapsCountTxt").text);
        Assert.Equal("The classic map of the lakes and the east coast.", get<UILabel>("MAP000USAMapListItem/MapDescriptionTxt").text);
        Assert.Equal("3-4", get<UILabel>("MAP000USAMapListItem/MaxPlayersNotification/MaxNumberPlayers").text);
        Assert.Equal("3-5", get<UILabel>("MAP003CARCASSONNEMapListItem/MaxPlayersNotification/MaxNumberPlayers").text);
        Assert.Equal("ic_map_ruhr", get<UISprite>("MAP001EUROPEMapListItem/MapSprite").spriteName);
        Assert.Equal("MAP001EUROPE", get<SetMap>("MAP001EUROPEMapListItem/PlayBtn").mapName);
        Assert.Null(GameObject.Find("MAP001EUROPEMapListItem/InAppPriceNotification"));
        // After the three maps comes a generic MapListItem at local y -300, whose PlayBtn is
        // disabled and labelled BUY.
        Assert.False(get<UIButton>("Maps/MapListItem/PlayBtn").isEnabled);
        Assert.Equal("BUY", get<UILabel>("Maps/MapListItem/PlayBtn/Label").text);
        Assert.Equal(-300, GameObject.Find("Maps/MapListItem").transform.localPosition.y);

        // getMapItem looks items up by list name or by Board.MapType. Asset names are checked
        // exactly as returned, and Carcassonne has no bottom clouds asset.
        Assert.Equal(Board.MapType.MAP_001_GERMANY, AddMapListItem.getMapItem("MAP001EUROPE").type);
        Assert.Equal("MAP003CARCASSONNE", AddMapListItem.getMapItem(Board.MapType.MAP_003_CARCASSONNE).mapName);
        Assert.Equal("map_02_GERMANY", AddMapListItem.getAssetName(Board.MapType.MAP_002_SCOTLAND));
        Assert.Equal("board_clouds2_02_bottom", AddMapListItem.getBottomMapCloudsAssetName(Board.MapType.MAP_000_USA));
        Assert.Null(AddMapListItem.getBottomMapCloudsAssetName(Board.MapType.MAP_003_CARCASSONNE));
    }

    [Fact]
    public void ChoosingAMapAddingPlayersAndPickingAColour()
    {
        GameState before = GameStateSingleton.getInstance();
        // chooseMap replaces the singleton with a new GameState.
        get<SetMap>("MAP000USAMapListItem/PlayBtn").chooseMap();
        Assert.NotSame(before, GameStateSingleton.getInstance());
        // SendMessage calls OnClick on the object's components as a click would, which opens
        // SelectPlayerCanvas.
        GameObject.Find("MAP000USAMapListItem/PlayBtn").SendMessage("OnClick");
        Assert.True(GameObject.Find("SelectPlayerCanvas").activeSelf);

        // Five adds stop at four players and the two removes below stop at three, the 3-4 range
        // shown for this map. The first row is "You" and added rows are bots.
        for (int i = 0; i < 5; i++) get<PlayerListAddRemove>("AddPlayerBtn").add();
        SaveGam save = get<SaveGam>("BackgroundImg");
        Assert.Equal(4, save.players.Count);
        Assert.Equal("You", save.players[0].playerName);
        Assert.True(save.players[3].playerBot);
        Assert.Equal(new[] { 1, 1, 1, 1, 0, 0 }, SaveGam.colors);
        get<PlayerListAddRemove>("AddPlayerBtn").remove();
        get<PlayerListAddRemove>("AddPlayerBtn").remove();
        Assert.Equal(3, save.players.Count);
        Assert.Equal(new[] { 1, 1, 1, 0, 0, 0 }, SaveGam.colors);

        GameObject.Find("PlayerList/PlayerRow/PlayerColor").SendMessage("OnClick");
        Assert.True(save.choosePawn.activeSelf);
        // Picking colorP5 for player 0 frees index 0 and takes index 4, turning colors
        // {1,1,1,0,0,0} into {0,1,1,0,1,0}.
        GameObject.Find("ChoosePawn/colorP5").SendMessage("OnClick");
        Assert.Equal(PlayerInfo.PlayerColor.colorP5, save.players[0].playerColor);
        Assert.Equal(new[] { 0, 1, 1, 0, 1, 0 }, SaveGam.colors);
        Assert.Equal("colorP5", get<UISprite>("PlayerList/PlayerRow/PlayerColor/BackGroundColorImg/PlayerColorImg").spriteName);
        Assert.False(save.choosePawn.activeSelf);

        // Choosing the colour the player already has leaves colors unchanged.
        GameObject.Find("PlayerList/PlayerRow/PlayerColor").SendMessage("OnClick");
        GameObject.Find("ChoosePawn/colorP5").SendMessage("OnClick");
        Assert.Equal(new[] { 0, 1, 1, 0, 1, 0 }, SaveGam.colors);

        // a second slot clicked while the picker is open leaves the first one chosen
        GameObject.Find("PlayerList/PlayerRow/PlayerColor").SendMessage("OnClick");
        // Renaming the first row makes the same path find the second row.
        GameObject.Find("PlayerList/PlayerRow").name = "FirstRow";
        GameObject.Find("PlayerList/PlayerRow/PlayerColor").SendMessage("OnClick");
        GameObject.Find("ChoosePawn/colorP4").SendMessage("OnClick");
        Assert.Equal(PlayerInfo.PlayerColor.colorP4, save.players[0].playerColor);
        Assert.Equal(PlayerInfo.PlayerColor.colorP2, save.players[1].playerColor);
    }

    [Fact]
    public void OptionsReadSaveAndRollBack()
    {
        // Preferences are set before showOptions, which reads them into the labels, the knob
        // position and the slider.
        PlayerPrefs.SetInt("OptionsMusic", 1);
        PlayerPrefs.SetInt("OptionsEffects", 0);
        PlayerPrefs.SetFloat("SliderValue", 0.5f);
        OptionMenu options = get<OptionMenu>("OptionsPanel");
        options.showOptions();
        Host.RunFor(0.3f);
        Assert.Equal("On", get<UILabel>("MusicOption/ToggleOutput").text);
        Assert.Equal("Off", get<UILabel>("EffectsOption/ToggleOutput").text);
        // The effects knob sits at x 20 when off and at -20 when on.
        Assert.Equal(20, GameObject.Find("EffectsOption/EffectsToggle/EffectsImg/EffectsToggle").transform.localPosition.x);
        Assert.Equal(0.5f, get<UISlider>("AnimationTime/Slider").value);

        options.toggleEffectsIcon();
        options.toggleMusicIcon();
        Host.RunFor(0.3f);
        Assert.Equal(-20, GameObject.Find("EffectsOption/EffectsToggle/EffectsImg/EffectsToggle").transform.localPosition.x);
        // Music is marked as playing so the assertion can show confirmSettings stopping it once
        // music is saved as off.
        Camera.main.GetComponent<AudioSource>().isPlaying = true;
        options.confirmSettings();
        Assert.Equal(1, PlayerPrefs.GetInt("OptionsEffects"));
        Assert.Equal(0, PlayerPrefs.GetInt("OptionsMusic"));
        Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);

        options.toggleMusicIcon();
        // declineSettings drops the unsaved music toggle, so the label shows the saved Off.
        options.declineSettings();
        Assert.Equal("Off", get<UILabel>("MusicOption/ToggleOutput").text);
        // The colour-blind toggle saves 1 without leaving the PlayerStaging scene.
        options.toggleColorBlindIconEndExit();
        Assert.Equal(1, PlayerPrefs.GetInt("OptionsColorBlind"));
        Assert.Equal("PlayerStaging", Application.loadedLevelName);
    }

    [Fact]
    public void ButtonSoundsPlayOnlyWithEffectsOn()
    {
        get<PlayListSoundsBtn>("MAP000USAMapListItem/PlayBtn").onclickBtn();
        Assert.Equal("button2", get<AudioSource>("BackgroundImg").clip.name);
        get<PlayListSoundsBtn>("MAP000USAMapListItem/PlayBtn").onclickBtn2();
        Assert.Equal("button", get<AudioSource>("BackgroundImg").clip.name);
        // With effects off, playBtn2 sets no clip, so the cleared clip stays null.
        PlayerPrefs.SetInt("OptionsEffects", 0);
        get<AudioSource>("BackgroundImg").clip = null;
        get<PlayBtnAudio>("BackgroundImg").playBtn2();
        Assert.Null(get<AudioSource>("BackgroundImg").clip);
    }

    [Fact]
    public void PopUpShowsAndCloses()
    {
        // Both arguments are text keys; in English they show as "You" and "On".
        PopUpWindow.ShowPopUpWindow("HumanName", "OnTxt");
        Host.RunFor(0.5f);
        Assert.Equal("You", get<UILabel>("UI Root/Canvas/PopUp Window/Title").text);
        Assert.Equal("On", get<UILabel>("UI Root/Canvas/PopUp Window/Message").text);
        Assert.Equal(1f, GameObject.Find("UI Root/Canvas/PopUp Window").transform.localScale.x, 2);
        get<PopUpWindow>("UI Root/Canvas/PopUp Window").CloseWindow();
        // After closing, the window still exists at 0.3 s and is gone by 0.5 s.
        Host.RunFor(0.3f);
        Assert.NotNull(GameObject.Find("UI Root/Canvas/PopUp Window"));
        Host.RunFor(0.2f);
        Assert.Null(GameObject.Find("UI Root/Canvas/PopUp Window"));
    }

    [Fact]
    public void ExitMenuMovesInAndOutIgnoringQuickClicks()
    {
        ExitMenu menu = get<ExitMenu>("ExitMenuBtn");
        Assert.Equal(600, GameObject.Find("ExitMenu").transform.localPosition.y);
        // Opening the menu disables the EventSystem and the UI camera and sets the popups clip.
        menu.toggleOptionMenu();
        Assert.False(get<UnityEngine.EventSystems.EventSystem>("EventSystem").enabled);
        Assert.False(get<UICamera>("UI Root/Camera").enabled);
        Assert.Equal("popups", get<AudioSource>("UI Root").clip.name);
        Host.RunFor(0.2f);
        // This toggle, 0.2 s after the first, is ignored: 0.3 s later the menu sits at y 200 with
        // the camera back on.
        menu.toggleOptionMenu();
        Host.RunFor(0.3f);
        Assert.True(get<UICamera>("UI Root/Camera").enabled);
        Assert.Equal(200, GameObject.Find("ExitMenu").transform.localPosition.y);
        // A toggle after the move has finished sends the menu back to y 600.
        menu.toggleOptionMenu();
        Host.RunFor(0.4f);
        Assert.Equal(600, GameObject.Find("ExitMenu").transform.localPosition.y);
    }

    [Fact]
    public void ScrollHintHidesPastTwentySixUnits()
    {
        Assert.Equal("Scroll down for more maps", get<UILabel>("ScrollIncentive").text);
        // Offsets of -30 and -20 fall on either side of the limit. Past it, the hint's alpha is 0
        // within one frame and its tween stops; back inside, the tween runs again.
        get<UIPanel>("SelectMapCanvas/Scroll View").clipOffset = new Vector2(0, -30);
        Host.Frame(0.1f);
        Assert.Equal(0, get<UILabel>("ScrollIncentive").alpha);
        Assert.False(get<TweenAlpha>("ScrollIncentive").enabled);
        get<UIPanel>("SelectMapCanvas/Scroll View").clipOffset = new Vector2(0, -20);
        Host.RunFor(0.3f);
        Assert.True(get<TweenAlpha>("ScrollIncentive").enabled);
        Assert.True(get<UILabel>("ScrollIncentive").alpha > 0);
    }

    [Fact]
    public void ButtonsTakeTheLargerWidthOnceVisible()
    {
        // Before the exit menu is shown, YesLabel is 180 wide; once shown, both labels take 300
        // and clamp their content.
        Assert.Equal(180, get<UILabel>("ExitMenu/Buttons/YesLabel").width);
        get<ExitMenu>("ExitMenuBtn").toggleOptionMenu();
        Host.RunFor(0.1f);
        Assert.Equal(300, get<UILabel>("ExitMenu/Buttons/YesLabel").width);
        Assert.Equal(300, get<UILabel>("ExitMenu/Buttons/NoLabel").width);
        Assert.Equal(UILabel.Overflow.ClampContent, get<UILabel>("ExitMenu/Buttons/NoLabel").overflowMethod);
    }
}
