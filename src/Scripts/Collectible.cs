/*
 * A bobbing collectible that records its level's slot in the per-chapter PlayerPrefs string
 * "ch{chapter}collectibles" as '1' when the player touches it. Collect also stores the scene name
 * and sets temporaryCollect to 1 when that slot was newly set. On the next Start in the same scene
 * with temporaryCollect still 1, Uncollect clears the slot again. The collectible therefore stays
 * collected only once something resets temporaryCollect to 0. Chapter and level are read from
 * fixed character positions in the scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Collectible : MonoBehaviour {

    [Header("Animation")]
    public float speed;
    public float distance, moveUp;
    public float colorSub, destroyTime;
    public GameObject[] particleSystems;
    public Sprite notCollectedSprite, collectedSprite;

    string sceneName;

    UsefulMethods usefulMethods;

    /// <summary>
    /// Anchor point that the bobbing motion oscillates around.
    /// </summary>
    float startX, startY;

    [Header("Audio")]
    public GameObject collectedSound;

    bool collected;
    float collectedTime;

    void Start()
    {
        startX = transform.position.x;
        startY = transform.position.y;

        GetComponent<Animator>().SetBool("collected", false);
        GetComponent<Animator>().enabled = false;


        usefulMethods = new UsefulMethods();
        // The level's own scene is found with a helper that skips the statistics manager scene,
        // which can be loaded alongside it.
        sceneName = SceneManager.GetSceneByBuildIndex(usefulMethods.GetActiveSceneBuildIndexNotStatistics()).name;

        // HandleTemporary must run before HandleVisibility so that a reverted collection is drawn
        // as not collected.
        HandleTemporary();

        HandleVisibility();
    }



    void Update()
    {
        if (!collected)
            Move();

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Collect();
        }
    }


    void Move()
    {
        // Vertical sine motion with amplitude distance/2, so the total swing is distance, and a
        // period of 2π·speed seconds.
        transform.position = new Vector2(startX, startY + Mathf.Sin(Time.time * (1 / speed)) * (distance / 2));
    }

    void StopParticles()
    {

        foreach (GameObject particle in particleSystems)
        {
            particle.GetComponent<ParticleSystem>().Stop();
        }

    }

    void Collect()
    {

        // Removing the collider prevents a second trigger from collecting the item again during
        // its animation.
        Destroy(GetComponent<BoxCollider2D>());
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetBool("collected", true);
        PlayerPrefs.SetString("sceneLastCollectible", sceneName);
        if (PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            collectedSound.GetComponent<AudioSource>().Play();
        }

        if (sceneName.Substring(7) != "0")
        {
            string chapter = sceneName.Substring(6, 1);
            string level;
            // For example, "Level 2.3" has length 9, giving chapter "2" and level "3". "Level
            // 2.12" has length 10, giving level "12".
            if (sceneName.Length == 9)
            {
                level = sceneName.Substring(8, 1);
            }
            else
            {
                level = sceneName.Substring(8, 2);
            }

            string chapterCollected = "ch" + chapter + "collectibles";
            // PadRight makes the string at least level characters long and fills missing slots
            // with '0'. For example, a stored "1" with level 3 becomes "100", and setting index 2
            // gives "101".
            string current = PlayerPrefs.GetString(chapterCollected).PadRight(int.Parse(level), '0');
            string replace = ReplaceCharAtIndex(current, int.Parse(level) - 1, "1");
            // temporaryCollect is 1 only when this touch changed the slot. An item already
            // collected gives 0, so a later restart will not erase the earlier collection.
            if(current!= replace)
                PlayerPrefs.SetInt("temporaryCollect", 1);
            else
                PlayerPrefs.SetInt("temporaryCollect", 0);

            PlayerPrefs.SetString(chapterCollected, ReplaceCharAtIndex(current, int.Parse(level) - 1, "1"));
            print(string.Format("Set PlayerPref \"{0}\" to {1}", chapterCollected, PlayerPrefs.GetString(chapterCollected)));

            }
        

    }

    void Uncollect()
    {

            if (sceneName.Substring(7) != "0")
            {
                string chapter = sceneName.Substring(6, 1);
                string level;
                if (sceneName.Length == 9)
                {
                    level = sceneName.Substring(8, 1);
                }
                else
                {
                    level = sceneName.Substring(8, 2);
                }

                string chapterCollected = "ch" + chapter + "collectibles";

                // Mirrors Collect but writes '0' into the level's slot, using the same padding.
                string current = PlayerPrefs.GetString(chapterCollected).PadRight(int.Parse(level), '0');

                PlayerPrefs.SetString(chapterCollected, ReplaceCharAtIndex(current, int.Parse(level) - 1, "0"));
                print(string.Format("Set PlayerPref \"{0}\" to {1}", chapterCollected, PlayerPrefs.GetString(chapterCollected)));

            }

    }

    void DestroyCollectible()
    {
        Destroy(gameObject);
    }

    string ReplaceCharAtIndex(string oldString, int index, string toReplace)
    {
        // Replaces one character. The index must fall inside the string, which the PadRight before
        // each call guarantees.
        return oldString.Remove(index, 1).Insert(index, toReplace);
    }

    public void HandleVisibility()
    {
        string sceneName = SceneManager.GetSceneByBuildIndex(usefulMethods.GetActiveSceneBuildIndexNotStatistics()).name;

        string chapter = sceneName.Substring(6, 1);
        string level;
        if (sceneName.Length == 9)
        {
            level = sceneName.Substring(8, 1);
        }
        else
        {
            level = sceneName.Substring(8, 2);
        }

        string chapterCollected = "ch" + chapter + "collectibles";
        // Reads the character at slot level-1; '1' means this level's collectible was already
        // taken, so its particles are stopped.
        if(PlayerPrefs.GetString(chapterCollected).PadRight(int.Parse(level), '0')[int.Parse(level)-1].ToString() == "1")
        {
            transform.Find("Collectible").GetComponent<SpriteRenderer>().sprite = collectedSprite;
            transform.Find("Particle 1").GetComponent<ParticleSystem>().Stop();
            transform.Find("Particle 2").GetComponent<ParticleSystem>().Stop();
        }
        else
        {
            transform.Find("Collectible").GetComponent<SpriteRenderer>().sprite = notCollectedSprite;

        }

    }

    void HandleTemporary()
    {
        // The revert applies only when the last collection happened in this same scene and was
        // marked as new.
        if (sceneName == PlayerPrefs.GetString("sceneLastCollectible") && PlayerPrefs.GetInt("temporaryCollect") == 1)
        {
            Uncollect();
        }
    }

}
