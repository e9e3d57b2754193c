/*
 * Tests for the menu scenes: moving between them by key and by button, and the settings,
 * statistics, changelog and credits screens that read and write the save. Buttons are clicked by
 * invoking onClick, after which frames run so that scene loads and fades can finish. Because Open
 * keeps PlayerPrefs between scenes, one test can start levels and then see the chapter menu
 * unlock.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// Each row gives the start scene, the key held for one frame, and the scene expected 35 frames
    /// later.
    /// </summary>
    [Theory]
    [InlineData("Level 1.1", KeyCode.Escape, "Main Menu")]
    [InlineData("Level 1.2", KeyCode.B, "Level 1.1")]
    [InlineData("Chapter 2", KeyCode.Return, "Level 2.1")]
    [InlineData("Coming Soon", KeyCode.Return, "Credits")]
    [InlineData("Main Menu", KeyCode.Space, "Select Chapter")]
    public void KeysLeadToTheirScenes(string from, KeyCode key, string to)
    {
        Load(from);
        // The cursor must be visible exactly when the scene name does not start with 'L'. For
        // example, "Level 1.1" expects it hidden and "Main Menu" expects it shown.
        Assert.Equal(from[0] != 'L', Cursor.visible);
        Press(key, 35);
        Assert.Equal(to, Scene);
    }

    [Theory]
    [InlineData("Play", "Select Chapter")]
    [InlineData("Changelog", "Changelog")]
    [InlineData("Settings", "Settings")]
    public void MenuButtonsLoadTheirScenes(string button, string to)
    {
        Load("Main Menu");
        Click(button, 35);
        Assert.Equal(to, Scene);
    }

    /// <summary>
    /// Click does for UI buttons what Press does for keys: it fires the button's listeners
    /// directly, with no pointer input, and then runs framesAfter frames.
    /// </summary>
    static void Click(string button, int framesAfter)
    {
        Get<Button>(button).onClick.Invoke();
        Run(framesAfter);
    }

    [Fact]
    public void QuitAsksAreYouSureBeforeQuitting()
    {
        Load("Main Menu");
        Button sure = Get<Button>("Sure");
        TextMeshProUGUI sureText = sure.GetComponentInChildren<TextMeshProUGUI>();
        // Sure starts locked with its text at alpha 0. The first Quit click unlocks it and fades
        // the text in: the alpha is strictly between 0 and 1 after 3 frames and fully 1 after 5
        // more. A second click hides it again.
        Assert.False(sure.interactable);
        Assert.Equal(0, sureText.color.a);

        Click("Quit", 3);
        Assert.True(sure.interactable);
        Assert.InRange(sureText.color.a, 0.01f, 0.99f);
        Run(5);
        Assert.Equal(1, sureText.color.a);

        Click("Quit", 10);
        Assert.False(sure.interactable);
        Assert.Equal(0, sureText.color.a);

        // Quit has to be clicked again to show Sure before Sure is clicked. The handler is removed
        // before the assertion so that later quits cannot reach this local.
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Click("Quit", 1);
        Click("Sure", 35);
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void StartedLevelsUnlockContinueAndChapters()
    {
        // On an empty save, Continue and Chapter 2 are locked. Open keeps the save, so after Level
        // 2.1 and then Level 1.1 the chapter text still shows Level 2.1 and Chapter 3 stays
        // locked.
        Load("Select Chapter");
        Assert.False(Get<Button>("Continue").interactable);
        Assert.False(Get<Button>("Chapter 2").interactable);

        Open("Level 2.1");
        Open("Level 1.1");
        Open("Select Chapter");
        Run(1);
        Assert.True(Get<Button>("Continue").interactable);
        Assert.True(Get<Button>("Chapter 2").interactable);
        Assert.False(Get<Button>("Chapter 3").interactable);
        Assert.Equal("Level 2.1", Get<TextMeshProUGUI>("CHAPTER TEXT").text);

        Click("Continue", 35);
        Assert.Equal("Level 2.1", Scene);
    }

    [Fact]
    public void StatisticsShowPrefsAndTimes()
    {
        Load("Settings");
        // The prefs are written after the scene has loaded, so the texts must pick them up on the
        // following frame.
        PlayerPrefs.SetString("currentLevel", "Level 1.2");
        PlayerPrefs.SetInt("currentChapter", 1);
        PlayerPrefs.SetFloat("ch1collectibles", 2.5f);
        CollectibleDisplay display = Get<CollectibleDisplay>("ch1collectibles");
        display.typeOfPlayerPref = CollectibleDisplay.TypeOfPref.floatingPoint;
        Run(1);
        Assert.Equal("Level 1.2", Get<TextMeshProUGUI>("currentLevel").text);
        Assert.Equal("1", Get<TextMeshProUGUI>("currentChapter").text);
        Assert.Equal("2.5", Get<TextMeshProUGUI>("ch1collectibles").text);

        // With formatAsTime on, 65.25 seconds shows as "1:05.25" (1 minute, 05.25 seconds), while
        // 3600 shows the placeholder.
        display.formatAsTime = true;
        PlayerPrefs.SetFloat("ch1collectibles", 65.25f);
        Run(1);
        Assert.Equal("1:05.25", Get<TextMeshProUGUI>("ch1collectibles").text);
        PlayerPrefs.SetFloat("ch1collectibles", 3600);
        Run(1);
        Assert.Equal("--:--.--", Get<TextMeshProUGUI>("ch1collectibles").text);

        // formatAsTime is still on while the type becomes integer. Console output is captured for
        // that one frame and restored before the assertion.
        display.typeOfPlayerPref = CollectibleDisplay.TypeOfPref.integer;
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Run(1);
        Console.SetOut(console);
        Assert.Contains("Can't format integer to time!", printed.ToString());
    }

    [Fact]
    public void AudioButtonSwitchesTheSettingAndItsCheckMark()
    {
        // On an empty save the check mark starts hidden. Clicking Audio shows it, the setting
        // survives Open so a jump in Level 1.1 plays its sound, and clicking again writes
        // settingAudioOn 0.
        Load("Settings");
        Assert.False(Get<TextMeshProUGUI>("Audio Check").enabled);
        Click("Audio", 1);
        Assert.True(Get<TextMeshProUGUI>("Audio Check").enabled);

        Open("Level 1.1");
        Press("Jump");
        Assert.True(Get<PlayerMovement>("Player").jumpSound.GetComponent<AudioSource>().isPlaying);

        Open("Settings");
        Assert.True(Get<TextMeshProUGUI>("Audio Check").enabled);
        Click("Audio", 1);
        Assert.False(Get<TextMeshProUGUI>("Audio Check").enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("settingAudioOn"));
    }

    [Fact]
    public void ChangelogShowsTheShippedTextAndScrolls()
    {
        Load("Changelog");
        ChangelogInGame changelog = Get<ChangelogInGame>("Changelog Text");
        // The path is relative to the test's working directory, and the scene must show the same
        // text as the shipped file.
        Assert.Equal(File.ReadAllText("../../../../src/Assets/Changelog.txt"), changelog.changelogObject.text);
        // With the scrollbar at 1, the text must sit at changelog.end after one frame.
        Get<Scrollbar>("Scrollbar").value = 1;
        Run(1);
        Assert.Equal(changelog.end, At("Changelog Text"));
    }

    [Fact]
    public void CreditsScrollUp()
    {
        Load("Credits");
        Credits credits = Get<Credits>("Credits Text");
        // Sixty frames must raise the text by exactly credits.speed, to three places. That is one
        // second at the 60 frames per second that the walk test also assumes.
        float y = At("Credits Text").y;
        Run(60);
        Assert.Equal(y + credits.speed, At("Credits Text").y, 3);
    }
}
