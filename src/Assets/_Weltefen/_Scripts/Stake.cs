/*
 * Moves this object between its unactivated and activated positions according to the percentToEnd
 * progress of a ButtonBehavior on the linked object, or of a ToggleBehavior if there is no button.
 * The smoothstep option switches from linear to eased interpolation.
 */
using UnityEngine;

public class Stake : MonoBehaviour
{
    [Header("Movement")]
    public bool smoothstep;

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
        // The source is fixed at Start, so adding or removing a button component later does not
        // change which progress is followed.
        if(activationObject.TryGetComponent<ButtonBehavior>(out _))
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
        if (!smoothstep)
        {
            if (usingButton)
            {
                transform.position = Vector2.Lerp(unactivated, activated, button.percentToEnd);
            }

            else
            {
                transform.position = Vector2.Lerp(unactivated, activated, toggle.percentToEnd);
            }
        }

        else
        {
            if (usingButton)
            {
                // Example: progress 0.5 gives the midpoint either way, but at 0.25 SmoothStep
                // covers 0.156 of the distance instead of 0.25.
                transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, button.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, button.percentToEnd));
            }

            else
            {
                transform.position = new Vector2(Mathf.SmoothStep(unactivated.x, activated.x, toggle.percentToEnd), Mathf.SmoothStep(unactivated.y, activated.y, toggle.percentToEnd));
            }
        }
    }
}
