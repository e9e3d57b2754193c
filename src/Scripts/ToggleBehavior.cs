/*
 * A toggle that flips between active and inactive each time a Player-tagged collider enters it,
 * playing a matching sound when audio is on. Update derives state from isActive and moves
 * percentToEnd up or down at the configured rates. LateUpdate clamps it and sends state to the
 * animator. IsPressed follows state at once, while PercentToPressed reports the gradual progress.
 */
using UnityEngine;

public class ToggleBehavior : MonoBehaviour
{

    [Header("State Readout")]
    public ToggleState state;

    [Header("Pressing")]
    public float secondsToActivate;
    public float secondsToDeactivate;

    [Header("Positions")]
    public Vector2 unpressed;
    public Vector2 pressed;

    [Header("Animation")]
    public GameObject animatorObject;

    [Header("Audio")]
    public GameObject activeSound, inactiveSound;


    private Animator anim;
    public float percentToEnd;
    bool onToggle;
    bool isActive;

    // on start
    void Start()
    {
        anim = animatorObject.GetComponent<Animator>();
        state = ToggleState.inactive;
        isActive = false;
        percentToEnd = 0;
        
    }

    // on player entering collider

    void OnTriggerEnter2D(Collider2D collision)
    {
       
        if (collision.gameObject.CompareTag("Player"))
        {
            // Only entering flips the toggle; leaving does nothing, so a second entry is needed to
            // switch it back.
            isActive = !isActive;

        }

        // The sound checks run for every entering collider and play the sound for the current
        // state.
        if(isActive && PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            activeSound.GetComponent<AudioSource>().Play();
        }

        if (!isActive && PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            inactiveSound.GetComponent<AudioSource>().Play();
        }
        
    }

    // update function
    void Update()
    {

        if (isActive)
        {
            state = ToggleState.active;
        }
        else
        {
            state = ToggleState.inactive;
        }

        if (state == ToggleState.active)
        {
            // For example, secondsToActivate 2 adds 0.5 per second until the clamp stops it at 1.
            percentToEnd += (1f / secondsToActivate) * Time.deltaTime;
        }
        else
        {
            percentToEnd -= (1f / secondsToDeactivate) * Time.deltaTime;
        }
    }

    // late update function
    void LateUpdate()
    {

        // Update can push progress past 0 or 1, and this clamp brings it back into range each
        // frame.
        percentToEnd = Mathf.Clamp(percentToEnd, 0f, 1f);

        anim.SetInteger("state", (int)state);
        
    }

    // on call
    public bool IsPressed()
    {
        if (state == ToggleState.active)
        {
            return true;
        }

        return false;
    }

    public float PercentToPressed()
    {
        return percentToEnd;
    }

    // toggle states
    public enum ToggleState
    {

        /// <summary>
        /// Sent to the animator as integers: inactive 0, active 1.
        /// </summary>
        inactive,
        active

    }


}
