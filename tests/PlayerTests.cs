/*
 * Tests that move the player by setting input axes and buttons directly. After counted frames they
 * check velocity, position, sounds, animator values and parenting. Audio is switched on in the
 * save after Load wherever a sound is expected to play. The frame counts assume 60 frames per
 * second, as the walk test's 30 × walkSpeed / 60 shows.
 */
using UnityEngine;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void WalkMovesAtWalkSpeedAndFadesTheMoveSound()
    {
        Load("Level 1.1");
        PlayerPrefs.SetInt("settingAudioOn", 1);
        PlayerMovement player = Get<PlayerMovement>("Player");
        AudioSource moveSound = player.moveSound.GetComponent<AudioSource>();

        // The player starts at x 0. After 30 frames of walking it must be at half a second's
        // distance; for example, a walkSpeed of 5 gives x 2.5.
        Input.SetAxis("Horizontal", 1);
        Run(30);
        Assert.Equal(player.walkSpeed, player.body.velocity.x);
        Assert.Equal(30 * player.walkSpeed / 60, At("Player").x, 2);
        Assert.Equal(1, moveSound.volume);

        // Letting go must fade the move sound rather than cut it: 15 frames later its volume is
        // still about half.
        Input.SetAxis("Horizontal", 0);
        Run(15);
        Assert.InRange(moveSound.volume, 0.4f, 0.6f);
    }

    [Fact]
    public void JumpLiftsOnlyFromTheGroundAndLandsLowerWhenLetGoEarly()
    {
        Load("Level 1.1");
        PlayerPrefs.SetInt("settingAudioOn", 1);
        PlayerMovement player = Get<PlayerMovement>("Player");

        // Holding Jump for the whole jump must peak above 2.5 and end grounded with both the jump
        // and land sounds playing. Letting go after two frames must peak at least 0.5 lower.
        float fullTop = Top(60);
        Assert.True(fullTop > 2.5f);
        Assert.True(player.IsGrounded());
        Assert.True(player.jumpSound.GetComponent<AudioSource>().isPlaying);
        Assert.True(player.landSound.GetComponent<AudioSource>().isPlaying);

        Assert.True(Top(2) < fullTop - 0.5f);

        // Twenty frames after a jump the player is in the air. A second press there must not lift
        // it, so it is still falling.
        Press("Jump", 20);
        Press("Jump");
        Assert.True(player.body.velocity.y < 0);
    }

    // holds Jump for some frames of a jump from the ground and gives the highest point
    static float Top(int framesHeld)
    {
        // top starts at 0, so a jump whose highest point is below 0 returns 0.
        float top = 0;
        Input.SetButton("Jump", true);
        for (int frame = 0; frame < 90; frame++)
        {
            // Jump stays down for the first framesHeld of the 90 frames, and the loop records the
            // highest y reached.
            Input.SetButton("Jump", frame < framesHeld);
            Run(1);
            top = System.Math.Max(top, At("Player").y);
        }
        return top;
    }

    [Fact]
    public void MagnetismSticksToMetalOnly()
    {
        Load("Level 1.1");
        PlayerMovement player = Get<PlayerMovement>("Player");

        // Away from metal, Magnetism does nothing. At (5.5, 1.2) it holds the player at that
        // height with the magnet animator state 1, and a second press drops the player to 0.5.
        Press("Magnetism");
        Assert.False(player.magnetized);

        Place("Player", 5.5f, 1.2f);
        Press("Magnetism", 60);
        Assert.True(player.magnetized);
        Assert.Equal(1.2f, At("Player").y, 1);
        Assert.Equal(1, player.magnetAnimationsObject.GetComponent<Animator>().GetInteger("state"));

        Press("Magnetism", 30);
        Assert.False(player.magnetized);
        Assert.Equal(0.5f, At("Player").y, 2);

        // At (12, 1.7) the player touches metal above it, which must count as magnetized to the
        // ceiling.
        Place("Player", 12, 1.7f);
        Run(1);
        Assert.True(Get<MetalInteraction>("Player").isTouchingMetal);
        Assert.True(Get<MetalInteraction>("Player").MagnetizedToCeiling());
    }

    [Fact]
    public void SpikesKillAndThePlayerRespawnsOrTheLevelRestarts()
    {
        Load("Level 1.1");
        // x -3.5 is on the spikes. One frame starts the respawn, 70 frames later the player is
        // back at (0, 0.5), and walking right proves control has returned.
        Place("Player", -3.5f, 0.5f);
        Run(1);
        Assert.True(Get<Animator>("Player").GetBool("respawning"));
        Run(70);
        Assert.Equal(new Vector2(0, 0.5f), At("Player"));
        Assert.False(Get<Animator>("Player").GetBool("respawning"));
        Input.SetAxis("Horizontal", 1);
        Run(10);
        Assert.True(At("Player").x > 0.5f);

        // The handler runs while the reopened scene loads, before its first frame, and is removed
        // straight after so later loads are unaffected. A death must then reload Level 1.1 with a
        // new Player.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OneDieAllDie;
        Open("Level 1.1");
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OneDieAllDie;
        GameObject before = Find("Player");
        Place("Player", -3.5f, 0.5f);
        Run(40);
        Assert.NotEqual(before, Find("Player"));
        Assert.Equal("Level 1.1", Scene);
    }

    // the level's author ticks OneDieAllDie on the players' holder
    static void OneDieAllDie(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Get finds Players in the scene that has just loaded.
        Get<OneDieAllDie>("Players").oneDieAllDie = true;
    }

    [Fact]
    public void PlatformCarriesAPlayerThatTouchesIt()
    {
        Load("Level 1.1");
        MoveInCircle circle = Get<MoveInCircle>("Platform");
        // The flag is set before the player is stood 0.8 above the platform. After 20 frames the
        // platform must still be radius away from its origin, and the player must be its child.
        Get<PlayerMovement>("Player").transformChildWithoutMagnet = true;
        Place("Player", At("Platform").x, At("Platform").y + 0.8f);
        Run(20);
        Assert.Equal(circle.radius, Vector2.Distance(At("Platform"), circle.origin), 3);
        Assert.Equal(Find("Platform").transform, Find("Player").transform.parent);

        // The horizontal offset stays the same over 20 more frames, so the player moves with the
        // platform.
        Vector2 offset = At("Player") - At("Platform");
        Run(20);
        Assert.Equal(offset.x, (At("Player") - At("Platform")).x, 3);

        // Leaving the platform puts the player back under Players within two frames.
        Place("Player", 0, 0.5f);
        Run(2);
        Assert.Equal(Find("Players").transform, Find("Player").transform.parent);
    }

    [Fact]
    public void DeleterDeletesAPlayerThatStaysOnly()
    {
        Load("Level 1.1");
        Deleter deleter = Get<Deleter>("Deleter");
        // Twenty frames at x 17.5 start the deleter, and one frame away resets it. Staying for 65
        // frames starts a respawn, which ends at the spawn point 60 frames later.
        Place("Player", 17.5f, 0.5f);
        Run(20);
        Assert.Equal(Deleter.DeleterState.inProgress, deleter.deleterState);
        Place("Player", 15, 0.5f);
        Run(1);
        Assert.Equal(Deleter.DeleterState.inactive, deleter.deleterState);

        Place("Player", 17.5f, 0.5f);
        Run(65);
        Assert.True(Get<Animator>("Player").GetBool("respawning"));
        Run(60);
        Assert.Equal(new Vector2(0, 0.5f), At("Player"));
    }
}
