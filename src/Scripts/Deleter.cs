using UnityEngine;

public class Deleter : MonoBehaviour
{

    public DeleterState deleterState;
    public GameObject objectToRestart;
    public GameObject animations;

    [Header("Audio")]
    public GameObject deletingSound, deletedSound;

    public bool goodToGo = true;

    // when player touches deleter, handle sounds
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any entering collider re-arms the deleter after a previous Delete.
        goodToGo = true;
            
            // if sound effects on, sound
            if(PlayerPrefs.GetInt("settingAudioOn") == 1)
            {
                deletingSound.GetComponent<AudioSource>().Play();
            }

    }

    // while in the deleter, if you can be deleted
    void OnTriggerStay2D(Collider2D collision)
    {

        // After Delete, goodToGo stays false until a new enter, so a body still inside does not
        // restart the animation.
        if (goodToGo)
        {
            deleterState = DeleterState.inProgress;
        }

    }

    // when leaving deleter, stop animation
    void OnTriggerExit2D(Collider2D collision)
    {

        deleterState = DeleterState.inactive;

        if (PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            deletingSound.GetComponent<AudioSource>().Stop();
        }
    }

    // late update function
    void LateUpdate()
    {

        // The animator's "state" uses the enum's integer: inactive 0, inProgress 1, deleted 2.
        animations.GetComponent<Animator>().SetInteger("state", (int)deleterState);
        
    }

    // on call, do stuff
    public void Delete()
    {
        objectToRestart.GetComponent<PlayerMovement>().Die();
        deleterState = DeleterState.inactive;
        // Blocks OnTriggerStay2D from re-arming while the body is still overlapping.
        goodToGo = false;

        if (PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            deletedSound.GetComponent<AudioSource>().Play();
        }
    }

    public enum DeleterState
    {

        inactive,
        inProgress,
        deleted

    }
}
