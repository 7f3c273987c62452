/*
 * Builds the game screen with Scenes.Game and drives its scripts through the stub host and Input.
 * Covers action card selection, removing track pieces, panning and zooming the camera by touch and
 * mouse, and moving the camera to a point.
 */
using UnityEngine;
using Xunit;

public class GameScreenTests : GameTest
{
    /// <summary>
    /// These static prefs, flags and touches would otherwise carry over between tests, so each test
    /// resets them first. The scene is then built, and Host.RunFor lets its scripts run for 0.1
    /// seconds before any test acts.
    /// </summary>
    public GameScreenTests()
    {
        PlayerPrefs.SetInt("OptionsEffects", 1);
        PlayerPrefs.SetFloat("SliderValue", 0);
        SelectActionCard.currentAnimation = false;
        Setloan.actionCardSelected = 0;
        GamePlay.onGui = false;
        Input.touches.Clear();
        Scenes.Game();
        Host.RunFor(0.1f);
    }

    private static T get<T>(string path) where T : class
    {
        // The stub's Find matches any active object whose hierarchy path ends with the given path,
        // so a short path such as ActionCard3/CardCost/Cost is enough.
        return GameObject.Find(path).GetComponent<T>();
    }

    private static void card(int number)
    {
        get<SelectActionCard>("ActionCard" + number).selectedActionCard();
    }

    [Fact]
    public void ChosenActionCardGrowsAndEnablesItsButtons()
    {
        // Card 4 is chosen straight after card 3, yet the test expects card 3 to stay selected:
        // scaled to 1.4 and drawn at depth 25, with its cost label at 28.
        card(3);
        card(4);
        Host.RunFor(0.3f);
        Assert.Equal(3, Setloan.actionCardSelected);
        Assert.Equal(1.4f, GameObject.Find("ActionCard3").transform.localScale.x, 2);
        Assert.Equal(25, get<UISprite>("ActionCard3").depth);
        Assert.Equal(28, get<UILabel>("ActionCard3/CardCost/Cost").depth);
        Assert.True(get<UIButton>("ActionCardCanvas/TakeBtn").isEnabled);
        Assert.False(get<UIButton>("ActionCardCanvas/TakePassBtn").isEnabled);
        Assert.Equal("card", get<AudioSource>("UI Root").clip.name);

        // With the first player's income level forced to -10, choosing card 6 is expected to
        // return card 3 to scale 1 and depth 23 and leave only TakePass enabled.
        GameStateSingleton.getInstance().playersOrderInfo[0].incomeLevel = -10;
        card(6);
        Host.RunFor(0.3f);
        Assert.Equal(1f, GameObject.Find("ActionCard3").transform.localScale.x, 2);
        Assert.Equal(23, get<UISprite>("ActionCard3").depth);
        Assert.False(get<UIButton>("ActionCardCanvas/TakeBtn").isEnabled);
        Assert.True(get<UIButton>("ActionCardCanvas/TakePassBtn").isEnabled);
    }

    [Fact]
    public void TrackPieceIsRemoved()
    {
        // Called before Track is pressed, removeTrackInHand leaves it in place; after the press,
        // the same call removes it.
        get<RemoveTrack>("RemoveTrackBtn").removeTrackInHand();
        Assert.NotNull(GameObject.Find("Track"));
        GameObject.Find("Track").SendMessage("OnPress", true);
        get<RemoveTrack>("RemoveTrackBtn").removeTrackInHand();
        Assert.Null(GameObject.Find("Track"));
        Assert.False(CamerRoll.active);

        // removeTrack removes whatever TrackController holds as current and is expected to clear
        // both GUI flags and enable FinishTurn.
        TrackController.setCurrentTrack(Scenes.add("Track2"));
        UIDragDropItem.disabled = GamePlay.onGui = true;
        get<RemoveTrack>("RemoveTrackBtn").removeTrack();
        Assert.Null(GameObject.Find("Track2"));
        Assert.Null(TrackController.getCurrentTrack());
        Assert.False(UIDragDropItem.disabled || GamePlay.onGui);
        Assert.True(get<UIButton>("FinishTurn").isEnabled);
    }

    [Fact]
    public void CameraPansAndZoomsWithinItsLimits()
    {
        CamerRoll roll = Camera.main.GetComponent<CamerRoll>();
        Assert.Equal(-12.22f, roll.minX, 2);
        Assert.Equal(-16f, roll.minY, 2);
        Assert.Equal(10f, roll.maxY, 2);
        Program.touch(960, 540);
        Program.touch(860, 540);
        Assert.Equal(1.85f, Camera.main.transform.position.x, 2);
        // Clearing Input.touches makes touchCount 0, so the one-finger drag is over before the
        // two-finger gesture begins.
        Input.touches.Clear();
        // The gap between the fingers grows from 100 to 140 pixels and the size goes to 8;
        // spreading them almost across the screen brings it back to 5.
        Program.touch(900, 540, 1000, 540);
        Program.touch(880, 540, 1020, 540);
        Assert.Equal(8f, Camera.main.orthographicSize, 2);
        Program.touch(0, 540, 1900, 540);
        Assert.Equal(5f, Camera.main.orthographicSize, 2);

        Input.touches.Clear();
        // A press on the action card panel makes the drag that follows set DisablePanelRoll's
        // flag; one frame with no touches clears it again.
        GameObject.Find("ActionCardCanvas").SendMessage("OnPress", true);
        Program.touch(960, 540);
        Program.touch(0, 540);
        Assert.True(DisablePanelRoll.checkFlag());
        Input.touches.Clear();
        Host.Frame(0.03f);
        Assert.False(DisablePanelRoll.checkFlag());
        // Mouse panning with Fire1 held and Mouse X at -2 is ignored while onGui is true, and
        // moves the camera from 1.85 to 2.85 once onGui is false.
        Input.buttons.Add("Fire1");
        Input.axes["Mouse X"] = -2;
        GamePlay.onGui = true;
        Host.Frame(0.03f);
        Assert.Equal(1.85f, Camera.main.transform.position.x, 2);
        GamePlay.onGui = false;
        Host.Frame(0.03f);
        Input.buttons.Clear();
        Assert.Equal(2.85f, Camera.main.transform.position.x, 2);
        // With another player current, the same drag leaves the camera where it was.
        GameStateSingleton.getInstance().currentPlayer = 1;
        Program.touch(960, 540);
        Program.touch(0, 540);
        Assert.Equal(2.85f, Camera.main.transform.position.x, 2);
    }

    [Fact]
    public void CameraMovesToAPointOutsideTheMiddleOfTheView()
    {
        CamerRoll roll = Camera.main.GetComponent<CamerRoll>();
        roll.StartCoroutine(roll.moveCameraToNewPosition(new Vector3(1, 1, 0)));
        Host.RunFor(1f);
        // A target at (1, 1) leaves the camera at x 0, while a target at (11, 1) is reached within
        // one second, with CameraIsMoving false afterwards.
        Assert.Equal(0, Camera.main.transform.position.x);
        roll.StartCoroutine(roll.moveCameraToNewPosition(new Vector3(11, 1, 0)));
        Host.RunFor(1f);
        Assert.Equal(11, Camera.main.transform.position.x, 2);
        Assert.False(roll.CameraIsMoving);
    }
}
