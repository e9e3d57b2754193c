/*
 * Tests that drive level scenes through the Game helpers. Each one loads a scene on an empty save,
 * places the player at fixed coordinates to trigger an object, and runs a counted number of
 * frames. It then checks component state, positions, PlayerPrefs or the active scene name. The
 * frame counts are the time each test allows for a timed change to finish.
 */
using UnityEngine;
using Xunit;
using static Game;

public class LevelTests
{
    [Fact]
    public void ButtonMovesTheStakeWhilePressed()
    {
        Load("Level 1.1");
        ButtonBehavior button = Get<ButtonBehavior>("Button");
        Stake stake = Get<Stake>("Stake");
        // At x 21.5 the player stands on the button. Twenty frames only reach beingPressed, and 15
        // more are needed before IsPressed holds and the stake sits at its activated point.
        Place("Player", 21.5f, 0.5f);
        Run(20);
        Assert.Equal(ButtonBehavior.ButtonState.beingPressed, button.state);
        Run(15);
        Assert.True(button.IsPressed());
        Assert.Equal(stake.activated, At("Stake"));

        // Moving to x 18 takes the player off the button, and 35 frames bring both the button and
        // the stake back to their unpressed and unactivated ends.
        Place("Player", 18, 0.5f);
        Run(35);
        Assert.Equal(ButtonBehavior.ButtonState.unpressed, button.state);
        Assert.Equal(stake.unactivated, At("Stake"));

        // the setter works where the stake doesn't follow its button, as in the editor
        stake.enabled = false;
        Place("Stake", 21.5f, 7);
        // Both flags are set before the single frame that applies them. setUnactivated must record
        // the position placed just above, (21.5, 7), and goToActivated must move the stake to
        // activated in that same frame.
        Get<StakeValueSetter>("Stake").setUnactivated = true;
        Get<StakeValueSetter>("Stake").goToActivated = true;
        Run(1);
        Assert.Equal(new Vector2(21.5f, 7), stake.unactivated);
        Assert.Equal(stake.activated, At("Stake"));
    }

    [Fact]
    public void ToggleFlipsOnEachEntryAndShiftsThePanelInItsOwnTimes()
    {
        Load("Level 1.1");
        ToggleBehavior toggle = Get<ToggleBehavior>("Toggle");
        ShiftingPanel panel = Get<ShiftingPanel>("Panel");
        // One frame on the toggle at x 25.5 presses it. It stays pressed after the player steps
        // off to x 23, so it flips on entry rather than following presence.
        Place("Player", 25.5f, 0.5f);
        Run(1);
        Assert.True(toggle.IsPressed());
        Place("Player", 23, 0.5f);
        Run(30);
        Assert.Equal(1, toggle.PercentToPressed());
        Assert.Equal(panel.activated, At("Panel"));

        // Entering again flips it back. Thirty frames later the fraction has only fallen from 1 to
        // about 0.5, and the panel needs 31 more frames to reach unactivated.
        Place("Player", 25.5f, 0.5f);
        Run(30);
        Assert.False(toggle.IsPressed());
        Assert.InRange(toggle.PercentToPressed(), 0.45f, 0.55f);
        Run(31);
        Assert.Equal(panel.unactivated, At("Panel"));
    }

    [Fact]
    public void GoalEndsTheLevelAndRRestartsIt()
    {
        Load("Level 1.1");
        // temporaryCollect is set to 1 first so that the goal can be seen clearing it to 0 when
        // the ending starts.
        PlayerPrefs.SetInt("temporaryCollect", 1);
        // x 38 is the goal. Two frames start the ending, and 35 more let Level 1.2 load.
        Place("Player", 38, 0.5f);
        Run(2);
        Assert.True(Get<LevelEnd>("Level End").ending);
        Assert.Equal(0, PlayerPrefs.GetInt("temporaryCollect"));
        Run(35);
        Assert.Equal("Level 1.2", Scene);

        // The old player is kept so the test can tell that R reloads the same scene with a new
        // Player object.
        GameObject player = Find("Player");
        Press(KeyCode.R, 35);
        Assert.Equal("Level 1.2", Scene);
        Assert.NotEqual(player, Find("Player"));
    }

    [Fact]
    public void CollectibleIsKeptOnlyWhenTheLevelEnds()
    {
        Load("Level 1.2");
        Collectible collectible = Get<Collectible>("Collectible");
        Assert.Equal(collectible.notCollectedSprite, Find("Collectible").transform.Find("Collectible").GetComponent<SpriteRenderer>().sprite);
        // Touching the collectible at x 34 writes '1' at index 1 of ch1collectibles and sets
        // temporaryCollect. After 31 frames the object is gone.
        Place("Player", 34, 0.5f);
        Run(1);
        Assert.Equal('1', PlayerPrefs.GetString("ch1collectibles")[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("temporaryCollect"));
        Run(31);
        Assert.Null(Find("Collectible"));

        // Restarting with R before the goal puts '0' back at that index, so a pickup counts only
        // once the level is finished.
        Press(KeyCode.R, 35);
        Assert.Equal('0', PlayerPrefs.GetString("ch1collectibles")[1]);

        // Collecting and then reaching the goal leads to Chapter 2. Reopening the level with Open
        // keeps the save, so the collectible shows collectedSprite and its particle is not
        // playing.
        Place("Player", 34, 0.5f);
        Run(1);
        Place("Player", 38, 0.5f);
        Run(40);
        Assert.Equal("Chapter 2", Scene);
        Open("Level 1.2");
        collectible = Get<Collectible>("Collectible");
        Assert.Equal(collectible.collectedSprite, Find("Collectible").transform.Find("Collectible").GetComponent<SpriteRenderer>().sprite);
        Assert.False(Find("Particle 1").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void CameraFollowsWithinLimitsZoomsPulsesAndSetsTheScreen()
    {
        // The window is set before loading so the scene can be seen switching to FullScreenWindow
        // at width 800. The camera starts with an orthographic size above 7 (5 × 1.4) and settles
        // at 5.
        Screen.SetResolution(800, 600, FullScreenMode.Windowed);
        Load("Level 1.1");
        Camera camera = Camera.main;
        CameraFollow follow = Get<CameraFollow>("Main Camera");
        Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
        Assert.Equal(800, Screen.width);
        Assert.True(camera.orthographicSize > 5 * 1.4f);

        Place("Player", 10, 0.5f);
        Run(120);
        Assert.Equal(10, At("Main Camera").x, 1);
        Assert.Equal(follow.LowerLimit, At("Main Camera").y);
        Assert.Equal(5, camera.orthographicSize);

        // x 45 lies past RightLimit, so the camera stops there. With maxSpeed 1, one frame toward
        // x 0 may move it back by at most Time.deltaTime.
        Place("Player", 45, 0.5f);
        Run(60);
        Assert.Equal(follow.RightLimit, At("Main Camera").x);
        follow.maxSpeed = 1;
        Place("Player", 0, 0.5f);
        Run(1);
        Assert.InRange(At("Main Camera").x, follow.RightLimit - Time.deltaTime, follow.RightLimit);

        Pulse pulse = Get<Pulse>("Main Camera");
        UnityEngine.Rendering.PostProcessing.PostProcessVolume volume = pulse.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();
        float weight = volume.weight;
        // Twenty frames after Escape, the pulse weight must have changed while staying within min
        // and max, and the camera zoom must have grown above 5.5.
        Press(KeyCode.Escape, 20);
        Assert.InRange(volume.weight, pulse.min, pulse.max);
        Assert.NotEqual(weight, volume.weight);
        Assert.True(camera.orthographicSize > 5.5f);
    }
}
