/*
 * Places the object on a circle of the given radius around origin, or around its parent when
 * originAtParent is set. The angle is Time.time·speed radians. isInverted swaps sine and cosine,
 * which changes the starting point and the direction of travel.
 */
using UnityEngine;

public class MoveInCircle : MonoBehaviour
{

    public float radius, speed, rotationSpeed;
    public Vector2 origin;
    public bool isInverted, originAtParent;

    float rotation;

    void Start()
    {
        
    }

    // update function
    void Update()
    {
        //circle around origin
        if (isInverted)
        {
            if (originAtParent)
            {
                // Cosine on x and sine on y: the object starts on the +x side at time 0 and
                // travels counterclockwise.
                transform.position = (Vector2)transform.parent.position + new Vector2(Mathf.Cos(Time.time * speed) * radius, Mathf.Sin(Time.time * speed) * radius );
            }
            else
            {
                transform.position = origin + new Vector2(Mathf.Cos(Time.time * speed) * radius, Mathf.Sin(Time.time * speed) * radius);
            }
        }
        else
        {
            if (originAtParent)
            {
                // Sine on x and cosine on y: the object starts above the centre and travels
                // clockwise.
                transform.position = (Vector2)transform.parent.position + new Vector2(Mathf.Sin(Time.time * speed) * radius, Mathf.Cos(Time.time * speed) * radius); ;
            }
            else
            {
                transform.position = origin + new Vector2(Mathf.Sin(Time.time * speed) * radius, Mathf.Cos(Time.time * speed) * radius);
            }
        }

        // rotation counts frames, so the spin is frames × rotationSpeed degrees and its rate
        // depends on the frame rate.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation * rotationSpeed));
        rotation += 1;

    }
}
