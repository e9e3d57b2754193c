/*
 * Models a pressure button whose press progress, percentToEnd, rises while a Player-tagged
 * collider stays in its trigger and falls once a collider leaves. The trigger callbacks only set
 * onButton and add progress. LateUpdate then lowers progress, clamps it to 0..1, moves the button,
 * plays the pressed sound, derives the ButtonState and passes it to the animator. Other objects
 * read the result through IsPressed and PercentToPressed.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{

    [Header("Standard")]
    public bool standardPress = false;

    [Header("State Readout")]
    public ButtonState state;

    [Header("Pressing")]
    public float secondsToPress;
    public float secondsToDepress;

    [Header("Positions")]
    public Vector2 unpressed;
    public Vector2 pressed;

    [Header("Animation")]
    public GameObject animatorObject;

    [Header("Audio")]
    public GameObject pressingSound, pressedSound;


    private Animator anim;
    /// <summary>
    /// Press progress from 0 to 1. For example, secondsToPress 0.5 adds 2 per second, so a full
    /// press takes half a second.
    /// </summary>
    public float percentToEnd;
    bool onButton;
    Vector2 startPos, targetPos;

    float lastValue;

    // on start
    void Start()
    {
        anim = animatorObject.GetComponent<Animator>();
        state = ButtonState.unpressed;
        percentToEnd = 0;
        startPos = transform.position;
        // In standardPress mode the button slides 0.25 units down from where it started; otherwise
        // it moves between the unpressed and pressed world positions.
        targetPos = new Vector2(transform.position.x, transform.position.y - 0.25f);
    }

    // on object entering another collider
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider sets onButton, but only a Player-tagged one makes progress grow in
        // OnTriggerStay2D.
        onButton = true;

        if (PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            pressingSound.GetComponent<AudioSource>().Play();
        }
    }

    // on object within another collider
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            percentToEnd += (1f / secondsToPress) * Time.deltaTime;
        }
    }

    // on object leaving another collider
    void OnTriggerExit2D(Collider2D collision)
    {
        onButton = false;
    }

    // late update function
    void LateUpdate()
    {

        if (!onButton)
        {
            // Progress drains only while nothing is on the button. For example, secondsToDepress 2
            // removes 0.5 per second.
            percentToEnd -= (1f / secondsToDepress) * Time.deltaTime;
        }

        percentToEnd = Mathf.Clamp(percentToEnd, 0f, 1f);

        if (standardPress)
        {
            transform.position = Vector2.Lerp(startPos, targetPos, percentToEnd);
        } else
        {
            transform.position = Vector2.Lerp(unpressed, pressed, percentToEnd);
        }

        // The clamp makes a full press exactly 1, and the lastValue comparison plays the sound
        // only on the first frame it gets there.
        if (percentToEnd == 1 && lastValue != percentToEnd)
        {
            if (PlayerPrefs.GetInt("settingAudioOn") == 1)
            {
                pressedSound.GetComponent<AudioSource>().Play();
            }
        }

        // The button reports pressed from 0.9 onward, before it has travelled all the way.
        if (percentToEnd >= 0.9f)
        {
            state = ButtonState.pressed;
        }
        else
        {
            if (percentToEnd == 0)
            {
                state = ButtonState.unpressed;
            }
            else
            {
                state = ButtonState.beingPressed;
            }
        }

        // The animator receives the enum order: unpressed 0, beingPressed 1, pressed 2.
        anim.SetInteger("state", (int)state);
        lastValue = percentToEnd;

    }

    // on external call
    public bool IsPressed()
    {
        if (state == ButtonState.pressed)
        {
            return true;
        }

        return false;
    }

    public float PercentToPressed()
    {
        return percentToEnd;
    }

    // button states
    public enum ButtonState
    {
        unpressed,
        beingPressed,
        pressed
    };


}
