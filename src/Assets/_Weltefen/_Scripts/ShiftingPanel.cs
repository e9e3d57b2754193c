/*
 * Moves this object between two positions by easing with SmoothStep on the percentToEnd progress
 * of a linked ButtonBehavior. If the linked object has no button, it follows a ToggleBehavior
 * instead. The source is chosen once at Start, and the position is set in LateUpdate, after all of
 * the frame's Update calls.
 */
using UnityEngine;

public class ShiftingPanel : MonoBehaviour
{
    [Header("Activation")]
    public GameObject activationObject;
    public Vector2 unactivated;
    public Vector2 activated;

    ButtonBehavior button;
    ToggleBehavior toggle;

    bool usingButton;

    // Start is called before the first frame update
    void Start()
    {
        if (activationObject.TryGetComponent<ButtonBehavior>(out _))
        {
            button = activationObject.GetComponent<ButtonBehavior>();
            usingButton = true;
        }

        else
        {
            toggle = activationObject.GetComponent<ToggleBehavior>();
            usingButton = false;
        }
    }

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        if (usingButton)
        {
            transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, button.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, button.percentToEnd));
        }

        else
        {
            transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, toggle.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, toggle.percentToEnd));
        }
    }
}
