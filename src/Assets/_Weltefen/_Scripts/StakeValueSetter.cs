/*
 * Runs in edit mode, so ticking its inspector flags either captures the current position into the
 * sibling Stake's unactivated or activated point or moves the object to one of them. Each flag
 * resets itself after one use. The flags are handled in order, so a go-to flag can move the object
 * right after a position was captured in the same frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StakeValueSetter : MonoBehaviour
{
    [Header("Value Setting")]
    public bool setUnactivated;
    public bool setActivated;
    [Header("Go To Value")]
    public bool goToUnactivated;
    public bool goToActivated;

    Stake stakeComponent;

    // Start is called before the first frame update
    void Start()
    {
        stakeComponent = GetComponent<Stake>();
    }

    // Update is called once per frame
    void Update()
    {
        if (setUnactivated)
        {
            stakeComponent.unactivated = transform.position;
            setUnactivated = false;
        }

        if (setActivated)
        {
            stakeComponent.activated = transform.position;
            setActivated = false;
        }

        if (goToUnactivated)
        {
            transform.position = stakeComponent.unactivated;
            goToUnactivated = false;
        }

        if (goToActivated)
        {
            transform.position = stakeComponent.activated;
            goToActivated = false;
        }
    }
}
