using UnityEngine;

public class Goal : MonoBehaviour
{
    public bool isActivated;

    Animator anim;

    // on start, play animation
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        anim.SetBool("active", false);
    }

    // on the player entering the goal collider, set active
    void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.CompareTag("Player"))
        {
            isActivated = true;
            anim.SetBool("active", true);
        }

    }

    // on object within another collider
    void OnTriggerStay2D(Collider2D collision)
    {
        // Re-asserted every physics step while the player stays, so the goal remains active.
        if (collision.gameObject.CompareTag("Player"))
        {
            isActivated = true;
            anim.SetBool("active", true);
        }
    }

    // on player exit, set not active
    void OnTriggerExit2D(Collider2D collision)
    {

        // Leaving deactivates the goal, so LevelEnd needs all goals occupied at the same time.
        if (collision.gameObject.CompareTag("Player"))
        {
            isActivated = false;
            anim.SetBool("active", false);
        }

    }
}
