/*
 * Drives scene transitions: state is passed to an Animator's fadeState each frame, and targetScene
 * holds where the next transition goes. Keyboard shortcuts and public SetExitTo methods choose
 * targetScene, and FadeOut starts the animation. Scenes are then changed by ToTarget or the other
 * public To methods. Scene lookups skip the "Statistics Manager Scene", so that additively loaded
 * scene is never treated as the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeControl : MonoBehaviour
{

    public FadeState state;
    public GameObject animationObject;

    /// <summary>
    /// Build index used by ToTarget; -1 means quit the application.
    /// </summary>
    int targetScene;

    // on start
    void Start()
    {
        state = FadeState.fadingIn;
        animationObject.GetComponent<Animator>().SetInteger("fadeState", (int)state);

        // Scenes whose name starts with 'L' count as levels: the cursor is hidden and the furthest
        // level reached is recorded.
        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
        {
            Cursor.visible = false;

            // record the newest level reached, and its chapter, for Continue and the chapter buttons
            if (GetActiveSceneBuildIndexNotStatistics() > SceneUtility.GetBuildIndexByScenePath(PlayerPrefs.GetString("currentLevel")))
            {
                PlayerPrefs.SetString("currentLevel", SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name);
                // The chapter is the character at index 6 of the level name, for example 3 from
                // "Level 3.2".
                PlayerPrefs.SetInt("currentChapter", int.Parse(PlayerPrefs.GetString("currentLevel").Substring(6, 1)));
            }
        }
        else
        {
            Cursor.visible = true;
        }
    }


    // update function
    void Update()
    {

        animationObject.GetComponent<Animator>().SetInteger("fadeState", (int)state);

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape always targets build index 0 and starts the fade.
            SetExitToSpecified(0);
            FadeOut();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SetExitToNext();
            FadeOut();
        }

        // Substring(0, 7) needs scene names of at least seven characters. In "Chapter" scenes,
        // Return advances to the next build index.
        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name.Substring(0, 7) == "Chapter")
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SetExitToNext();
                FadeOut();
            }

        }

        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name.Substring(0, 7) == "Coming ")
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                FadeOutToCredits();
            }

        }

        if (SceneManager.GetSceneByBuildIndex(GetActiveSceneBuildIndexNotStatistics()).name[0] == 'L')
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                SetExitToNext();
                FadeOut();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                // B goes to the previous build index, and the fade that follows carries out the
                // move.
                SetExitToPrevious();
                FadeOut();
            }
        }



    
    }

    public void FadeOut()
    {
        state = FadeState.fadingOut;
    }

    public void FadeIn()
    {
        state = FadeState.fadingIn;
    }

    public void FadeOutToTitle()
    {

        state = FadeState.fadingOutToTitle;
    }

    public void FadeOutToCredits()
    {

        state = FadeState.credits;
    }

    public void NextScene()
    {
        // Unlike the other lookups, this uses the active scene's index directly.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }

    public void ToTitleScreen()
    {

        SceneManager.LoadScene(0);
    }

    public void ToCredits()
    {
        SceneManager.LoadScene("Credits");        
    }

    public void SetExitToThis()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics();
    }

    public void SetExitToNext()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics() + 1;
    }

    public void SetExitToPrevious()
    {
        targetScene = GetActiveSceneBuildIndexNotStatistics() - 1;
    }

    public void SetExitToSettings()
    {
        targetScene = 4;
    }

    public void SetExitToQuit()
    {
        targetScene = -1;
    }

    public void SetExitToChapter1()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 1.1");
    }

    public void SetExitToChapter2()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 2.1");
    }

    public void SetExitToChapter3()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 3.1");
    }

    public void SetExitToChapter4()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath("Level 4.1");
    }

    public void SetExitToChapterSelect()
    {
        targetScene = 1;
    }

    public void SetExitToNewestChapter()
    {
        targetScene = SceneUtility.GetBuildIndexByScenePath(PlayerPrefs.GetString("currentLevel"));
    }

    public void SetExitToChangelog()
    {
        targetScene = 2;
    }

    public void SetExitToStatistics()
    {
        targetScene = 4;
    }
    public void SetExitToSpecified(int buildIndexOfScene)
    {
        targetScene = buildIndexOfScene;
    }

    public void FadeOutToTarget()
    {
        state = FadeState.fadingOut;
    }

    public void ToTarget()
    {
        // -1 quits the application. Any other target replaces the current level scene.
        if (targetScene == -1)
        {
            Application.Quit();
        }
        else
        {
            // The current scene is unloaded and the target is loaded additively, so other loaded
            // scenes such as the statistics manager stay.
            SceneManager.UnloadSceneAsync(GetActiveSceneBuildIndexNotStatistics());
            SceneManager.LoadScene(targetScene, LoadSceneMode.Additive);
        }
    }

    private int GetActiveSceneBuildIndexNotStatistics()
    {

        // Returns the first loaded scene not named "Statistics Manager Scene", or 0 when every
        // loaded scene has that name.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene")
            {
                return SceneManager.GetSceneAt(i).buildIndex;
            }
        }
        return 0;
    }

    /// <summary>
    /// The animator reads these values in order: fadingIn 0, notFading 1, fadingOut 2,
    /// fadingOutToTitle 3, credits 4, custom 5.
    /// </summary>
    public enum FadeState
    {

        fadingIn,
        notFading,
        fadingOut,
        fadingOutToTitle,
        credits,
        custom

    }

}
