/*
 * Drives one player body. Update reads jump and magnetism input, FixedUpdate applies forces,
 * velocity and magnet physics, and LateUpdate sets the animator state and fades the footstep
 * sound. Magnetism can only be switched on while MetalInteraction sees metal. While magnetized,
 * the body loses gravity, is held still every step, gets a huge mass, and skips walking and
 * jumping. All input and physics stop while the level end controller reports ending or a respawn
 * is in progress. A group flag on the parent decides whether respawning fades the level or moves
 * this player back to spawn.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public enum MovementState { not, magnet }
    /// <summary>
    /// Starts true so that spawning on the ground does not play the landing sound.
    /// </summary>
    bool wasGrounded = true;

    [Header("Readouts")]
    public LayerMask groundTypeOn;
    public MovementState state;

    //Ground Layers
    [Header("Ground Layers")]
    public LayerMask[] ground;

    //Variables
    [Header("Movement")]
    public bool transformChildWithoutMagnet;
    public bool canRideOnOtherPlayers;
    public float walkSpeed;
    public float walkSmooth;
    public float secondsToFullSpeed;
    public float gravity;
    public float jumpSpeed;
    /// <summary>
    /// Distance added upward every physics step by CeilingTweaks while the player is magnetized to
    /// a ceiling that is still out of reach.
    /// </summary>
    public float ceilingIncrement;

    public float groundCheckDistance;
    public float ceilingCheckDistance;

    //Respawning:
    [Header("Respawning")]
    public GameObject fadeObject;

    //Axes
    [Header("Axes")]
    public string horizontalAxis;
    public string jumpAxis;
    public string magnetismAxis;

    [Header("Animation")]
    public GameObject magnetAnimationsObject;
    public GameObject levelEndController;

    [Header("Audio")]
    public GameObject jumpSound;
    public GameObject landSound;
    public GameObject moveSound;
    public float moveSoundFade;

    //For script reference:
    [Header("For Script Reference")] 
    public Rigidbody2D body;
    BoxCollider2D collide;
    Animator anim;
    public Animator respawnAnim;

    //Scripts
    UsefulMethods usefulMethods;
    MetalInteraction metalInteraction;
    LevelEnd levelEnd;

    /// <summary>
    /// Rigidbody values captured at Start so that MagnetismPhysics can restore them when magnetism
    /// ends.
    /// </summary>
    float gravityScaleOnStart;
    float angularDragOnStart;
    float massOnStart;

    public Vector2 spawnPosition;

    //Jumping
    bool jumpPhysics;
    bool jumping;

    [Header("Magnetism")]
    public bool magnetized;

    LayerMask typeOfGroundOn;

    /// <summary>
    /// The original parent, restored when the player leaves a Dynamic Object so it stops riding
    /// along.
    /// </summary>
    Transform playerHolder;

    bool oneDieAllDie;

    bool respawning;

    float totalWalkAdd;

    float percentToFullSpeed;

    //At the start, prepare physics and important values
    private void Start()
    {

        body = GetComponent<Rigidbody2D>();
        anim = magnetAnimationsObject.GetComponent<Animator>();
        collide = GetComponent<BoxCollider2D>();
        metalInteraction = GetComponent<MetalInteraction>();
        levelEnd = levelEndController.GetComponent<LevelEnd>();
        respawnAnim = GetComponent<Animator>();

        usefulMethods = new UsefulMethods();

        //Start values
        gravityScaleOnStart = body.gravityScale;
        angularDragOnStart = body.angularDrag;
        massOnStart = body.mass;
        spawnPosition = transform.position;
        magnetized = false;

        playerHolder = transform.parent;

        OneDieAllDie oneDieAllDieComponent;

        // The group flag is read only if the parent carries OneDieAllDie. Otherwise it stays false
        // and each player respawns alone. A parent is required, because playerHolder is used here
        // without a null check.
        if (playerHolder.TryGetComponent<OneDieAllDie>(out oneDieAllDieComponent))
        {
            oneDieAllDie = playerHolder.GetComponent<OneDieAllDie>().oneDieAllDie;
        }

        // Expects a child named Fade under the level end controller.
        fadeObject = levelEndController.transform.Find("Fade").gameObject;
    }

    private void Update()
    {
        //Get input for controlling the player
        if (!levelEnd.ending && !respawning)
        {
            // Jump input is ignored while magnetized, but magnetism input is still read so the
            // player can let go.
            if (!magnetized)
                Jump();
            Magnetism();
        }
    }

    //Apply the movement physics
    private void FixedUpdate()
    {
        if (!levelEnd.ending && !respawning)
        {
            // Walking and jumping apply only when not magnetized. MagnetismPhysics runs every
            // step, so the normal body values come back as soon as magnetism ends.
            if (!magnetized)
            {
                JumpPhysics();
                HorizontalMovement();
            }
            MagnetismPhysics();
            CeilingTweaks();
            Land();
        }
    }

    private void LateUpdate()
    {
        Animations();

        if (PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            // Volume changes only while the audio setting is 1. Footsteps fade in while the player
            // is grounded and moving at least 1 unit per second sideways. Example: with
            // moveSoundFade 0.5, the volume rises by 2 per second and reaches full in half a
            // second.
            if (Mathf.Abs(body.velocity.x) >= 1 && IsGrounded())
            {
                moveSound.GetComponent<AudioSource>().volume += (1 / moveSoundFade) * Time.deltaTime;
            }

            else
            {
                moveSound.GetComponent<AudioSource>().volume -= (1 / moveSoundFade) * Time.deltaTime;
            }

            moveSound.GetComponent<AudioSource>().volume = Mathf.Clamp01(moveSound.GetComponent<AudioSource>().volume);
        }
    }

    /// <summary>
    /// Plays the landing sound only on the step where grounding changes from false to true,
    /// comparing against wasGrounded from the previous step.
    /// </summary>
    void Land()
    {
        if (IsGrounded() && !wasGrounded && PlayerPrefs.GetInt("settingAudioOn") == 1)
            landSound.GetComponent<AudioSource>().Play();

        if (IsGrounded()) 
            wasGrounded = true;

        else
            wasGrounded = false;
    }

    //Read the jump input
    void Jump()
    {
        // Input is caught in Update and stored in a flag. JumpPhysics applies the impulse and
        // clears the flag on the next physics step.
        if (Input.GetButtonDown(jumpAxis) && IsGrounded())
        {
            jumpPhysics = true;
            if (PlayerPrefs.GetInt("settingAudioOn") == 1)
                jumpSound.GetComponent<AudioSource>().Play();
        }
    }

    void JumpPhysics()
    {
        if (jumpPhysics)
        {
            body.AddForce(Vector2.up * jumpSpeed, ForceMode2D.Impulse);
            jumpPhysics = false;
        }

        // While the player is airborne with the jump button released, a downward force of
        // jumpSpeed is added every step, so letting go early shortens the jump.
        if (!IsGrounded() && !Input.GetButton(jumpAxis))
        {
            body.AddForce(Vector2.down * jumpSpeed);
        }
    }

    //Apply the horizontal movement to the player's body
    void HorizontalMovement()
    {
        // Horizontal velocity is set directly from the axis value, and the current vertical
        // velocity is kept.
        float horizontalMovement = Input.GetAxis(horizontalAxis);

        // Horizontal movement:
        body.velocity = new Vector2(walkSpeed * horizontalMovement, body.velocity.y);
    }

    //Toggle magnetism from input
    void Magnetism()
    {
        // The button toggles magnetism only while metal is in range. Losing contact forces
        // magnetism off in the same frame.
        if (metalInteraction.IsTouchingMetal() && Input.GetButtonDown(magnetismAxis))
        {
            magnetized = !magnetized;
        }

        if (!metalInteraction.IsTouchingMetal())
        {
            magnetized = false;
        }
    }

    void MagnetismPhysics()
    {
        if (magnetized)
        {
            // Zeroing velocity every step holds the body in place, and the very large mass keeps
            // other bodies from pushing it.
            body.gravityScale = 0;
            body.velocity = Vector2.zero;
            body.bodyType = RigidbodyType2D.Dynamic;
            body.mass = 1000000;
            body.angularDrag = 0;
        }

        else
        {
            body.gravityScale = gravityScaleOnStart;
            body.bodyType = RigidbodyType2D.Dynamic;
            body.mass = massOnStart;
            body.angularDrag = angularDragOnStart;
        }
    }

    void CeilingTweaks()
    {
        Debug.DrawRay(usefulMethods.GetCorner(collide, 0.05f, 1), Vector2.up * ceilingCheckDistance, Color.blue);

        // If this ray misses while MetalInteraction's ceiling rays hit, and the player is
        // magnetized and not grounded, the player is moved up by ceilingIncrement on each physics
        // step for as long as that holds.
        RaycastHit2D raycastCeiling = Physics2D.Raycast(usefulMethods.GetCorner(collide, 0f, 1), Vector2.up, ceilingCheckDistance, metalInteraction.metal);

        if (!raycastCeiling && metalInteraction.MagnetizedToCeiling() && magnetized && !IsGrounded())
        {
            transform.position = new Vector2(transform.position.x, transform.position.y + ceilingIncrement);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Hazard"))
        {
            Die();
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Touching a Dynamic Object reparents the player so it moves with that object. This
        // happens only when riding without a magnet is allowed or the player is magnetized.
        if(collision.gameObject.CompareTag("Dynamic Object"))
        {
            if (transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            transform.parent = playerHolder;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            if (transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            if (transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            transform.parent = playerHolder;
        }
    }

    void Animations()
    {
        if (magnetized)
        {
            state = MovementState.magnet;
        }

        else
        {
            state = MovementState.not;
        }

        anim.SetInteger("state", (int)state);
    }

    //Simple method to check if the player is on stable ground
    public bool IsGrounded()
    {

        // Each ground layer is tried in array order with three downward rays from bottom points.
        // The first layer hit is stored in typeOfGroundOn. An empty array gives false.
        foreach (LayerMask layer in ground)
        {
            RaycastHit2D raycastLeft = Physics2D.Raycast(usefulMethods.GetCorner(collide, -1, -1), Vector2.down,
            groundCheckDistance, layer);
            RaycastHit2D raycastRight = Physics2D.Raycast(usefulMethods.GetCorner(collide, 1, -1), Vector2.down,
            groundCheckDistance, layer);
            RaycastHit2D raycastCenter = Physics2D.Raycast(usefulMethods.GetCorner(collide, 0, -1), Vector2.down,
            groundCheckDistance, layer);


            if (raycastLeft || raycastRight || raycastCenter)
            {
                typeOfGroundOn = layer;
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// Blocks input and physics. In a group, it also calls SetExitToThis and FadeOut on the level's
    /// fade object.
    /// </summary>
    public void Respawning()
    {
        respawning = true;

        if (oneDieAllDie)
        {
            fadeObject.GetComponent<FadeControl>().SetExitToThis();
            fadeObject.GetComponent<FadeControl>().FadeOut();
        }
    }

    public void DoneRespawning()
    {
        respawning = false;
        respawnAnim.SetBool("respawning", false);
    }

    /// <summary>
    /// Only starts the respawn animation. The respawning flag is set by Respawning, not here.
    /// </summary>
    public void Die()
    {
        respawnAnim.SetBool("respawning", true);
    }

    public void Respawn()
    {
        // In a group, the position and velocity are left unchanged here.
        if (!oneDieAllDie)
        {
            transform.position = spawnPosition;
            body.velocity = Vector2.zero;
        }
    }
}
