/*
 * Moves the camera toward the average position of objectsToFollow and runs a zoom tied to the Fade
 * object's state. In Awake the camera snaps to that average and its orthographic size is scaled by
 * multiplier. Each Update then eases the size back toward its starting value, or out toward the
 * scaled size while the fade is fading out. When staticCamera is set, movement and the Rigidbody2D
 * lookup are skipped but the zoom still runs.
 */
using UnityEngine;


public class CameraFollow : MonoBehaviour
{

    [Header("Is Static?")]
    public bool staticCamera;

    [Header("Constraints")]
    public float UpperLimit, LowerLimit;
    public float RightLimit, LeftLimit;

    [Header("Offsets")]
    public float XOffset, YOffset, ZOffset;

    [Header("Movement")]
    public GameObject[] objectsToFollow;
    public float largestDistance, currentDistance;
    public float smoothTime, maxSpeed;

    [Header("Starting Zoom")]
    public float multiplier;
    public float speed;
    /// <summary>
    /// Zoom blend: 1 means the multiplied size and 0 means startingSize.
    /// </summary>
    float percent = 1;

    Rigidbody2D rb;

    float startingSize;

    // on awake
    void Awake()
    {
        if (!staticCamera)
        {
            rb = GetComponent<Rigidbody2D>();

            // move camera to centre
            Vector2 centre = Vector2.zero;
            foreach (GameObject g in objectsToFollow)
            {
                centre = new Vector2(centre.x + g.transform.position.x, centre.y + g.transform.position.y);
            }
            // objectsToFollow must have at least one entry because the summed position is divided
            // by its count.
            centre /= objectsToFollow.Length;
            transform.position = centre;
        }

        // prepare zoom animation
        startingSize = Camera.main.orthographicSize;
        // The view starts zoomed. For example, size 5 with multiplier 2 starts at 10 and shrinks
        // to 5.
        Camera.main.orthographicSize = startingSize * multiplier;
    }

    // update function
    void Update()
    {
        if (!staticCamera)
        {
            Movement();
        }

        // The object named "Fade" is looked up every frame and must exist. Outside a fade-out,
        // percent moves toward 0 at speed per second, so speed 0.5 finishes in 2 seconds, and
        // SmoothStep eases both ends.
        if (GameObject.Find("Fade").GetComponent<FadeControl>().state != FadeControl.FadeState.fadingOut)
        {
            percent = Mathf.MoveTowards(percent, 0, speed * Time.deltaTime);
            Camera.main.orthographicSize = Mathf.SmoothStep(startingSize, startingSize * multiplier, percent);
        }
        if (GameObject.Find("Fade").GetComponent<FadeControl>().state == FadeControl.FadeState.fadingOut)
        {
            // During a fade-out the same blend runs back toward the multiplied size, so the camera
            // zooms out as the scene leaves.
            percent = Mathf.MoveTowards(percent, 1, speed * Time.deltaTime);
            Camera.main.orthographicSize = Mathf.SmoothStep(startingSize, startingSize * multiplier, percent);
        }
        
    }

    void Movement()
    {
        Vector2 centre = Vector2.zero;
        foreach (GameObject g in objectsToFollow)
        {
            centre = new Vector2(centre.x + g.transform.position.x, centre.y + g.transform.position.y);
        }
        centre /= objectsToFollow.Length;

        // SmoothDamp starts from the Rigidbody2D's velocity, so rb must exist whenever the camera
        // is not static.
        Vector3 movementVelocity = rb.velocity;

        transform.position = Vector3.SmoothDamp(transform.position, centre, ref movementVelocity, smoothTime, maxSpeed, Time.deltaTime);

        // Offsets are added after smoothing and before clamping, so the limits bound the offset
        // position; z is set straight to ZOffset.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + XOffset, LeftLimit, RightLimit), Mathf.Clamp(transform.position.y + YOffset, LowerLimit, UpperLimit), ZOffset);
    }

    void Expand()
    {
        //compute camera width and height
        float height = Camera.main.orthographicSize * 2.0f;
        float width = height * Camera.main.aspect;

        //diagonal of the camera's view
        float camViewDiagonal = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));


        // reset for zoom
        float maxHeight = startingSize;
        float maxWidth = startingSize * Camera.main.aspect;

        // max diagonal of the camera's view
        float maxViewDiagonal = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));

        
        foreach (GameObject physicalObject in objectsToFollow)
        {
            foreach (GameObject physicalObjectTwo in objectsToFollow)
            {
                currentDistance = Vector2.Distance(physicalObject.transform.position, physicalObjectTwo.transform.position);
                if (currentDistance > maxViewDiagonal)
                {
                    largestDistance = currentDistance;
                    print("hrof");
                }
            }
        }


        if (largestDistance > camViewDiagonal)
        {
                Camera.main.orthographicSize = largestDistance;
        }

    }
}
