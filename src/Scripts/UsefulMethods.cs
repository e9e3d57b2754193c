using UnityEngine;
using UnityEngine.SceneManagement;


public class UsefulMethods
{
    // call this method by instantiating: new UsefulMethods();
    // then call its' functions, exam: usefulMethodscorner = usefulMethods.GetCorner(boxColli,1,1);

    // gets a corner of a preselected boxcollider
    public Vector2 GetCorner(BoxCollider2D boxCollider2D, float horizontal, float vertical)
    {
        // Passing ±1 for horizontal and vertical picks a corner; 0 gives the centre on that axis.
        return new Vector2(boxCollider2D.bounds.center.x + (horizontal * boxCollider2D.bounds.extents.x),
            boxCollider2D.bounds.center.y + (vertical * boxCollider2D.bounds.extents.y));
    }

    // get a float rounded to the preselected place
    public float RoundToPlace(float value, int roundToPlace)
    {
        // Example: 3.14159 with place 2 scales to 314.159, rounds to 314, and gives 3.14.
        // Mathf.Round sends exact halves to the even number.
        float rounderValue = Mathf.Round(value * Mathf.Pow(10, roundToPlace)) / Mathf.Pow(10, roundToPlace);
        return rounderValue;
    }

    // gets active scene build index not statistics manager scene
    public int GetActiveSceneBuildIndexNotStatistics()
    {
        // Same lookup as FadeControl. Returns 0 when only the statistics scene is loaded.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene")
            {
                return SceneManager.GetSceneAt(i).buildIndex;
            }
        }
        return 0;
    }
}
