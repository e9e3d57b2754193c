/*
 * Each frame until ending starts, the level counts as finished when every listed goal reports
 * isActivated; an empty list finishes at once. Finishing happens once: it clears temporaryCollect,
 * targets the next scene and starts the fade. R restarts the current scene if the level is not
 * ending.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour
{

    public GameObject[] goals;
    public bool isFinished;
    public bool ending;
    public GameObject fade;
    float endTime;


    // update function
    void Update()
    {

        if (!ending)
        {
            isFinished = true;

            foreach (GameObject goal in goals)
            {
                if (!goal.GetComponent<Goal>().isActivated)
                {
                    isFinished = false;
                    break;
                }

            }
        }
        


        if (isFinished)
        {
            endTime = Time.time;
            isFinished = false;
            ending = true;
            // Setting this to 0 stops Collectible from reverting this level's pickup when it next
            // loads.
            PlayerPrefs.SetInt("temporaryCollect", 0);
            fade.GetComponent<FadeControl>().SetExitToNext();
            fade.GetComponent<FadeControl>().FadeOut();
        }

        if (Input.GetKeyDown(KeyCode.R) && !ending && !isFinished)
        {
            fade.GetComponent<FadeControl>().SetExitToThis();
            fade.GetComponent<FadeControl>().FadeOut();
        }
    }
}
