/*
 * Detects metal around a box collider by casting short rays against the metal layer mask from
 * points on its edges. Update stores the result in isTouchingMetal every frame so it can be
 * inspected. Each IsTouchingMetal call also records whether any upward ray hit, and
 * MagnetizedToCeiling reports that value. PlayerMovement calls IsTouchingMetal directly when
 * toggling magnetism, and it reads MagnetizedToCeiling and the metal mask when nudging the player
 * toward a ceiling.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetalInteraction : MonoBehaviour
{
    [Header("Variables")]
    public float metalDistanceCheck;
    /// <summary>
    /// Reach of the upward rays. It is kept apart from metalDistanceCheck, which sets the reach of
    /// the sideways and downward rays, so ceiling contact can use a different distance.
    /// </summary>
    public float ceilingDistanceCheck;
    public LayerMask metal;

    // Scripts:
    UsefulMethods usefulMethods;
    BoxCollider2D collide;

    public GameObject objectAttachedTo;

    /// <summary>
    /// Written only inside IsTouchingMetal, so it reflects the most recent call and not necessarily
    /// the current physics step.
    /// </summary>
    private bool magnetizedToCeiling;

    [Header("Readout")]
    public bool isTouchingMetal;

    List<RaycastHit2D> rays = new List<RaycastHit2D>();

    private void Start()
    {
        usefulMethods = new UsefulMethods();
        collide = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        isTouchingMetal = IsTouchingMetal();
    }

    public bool MagnetizedToCeiling()
    {
        return magnetizedToCeiling;
    }

    public bool IsTouchingMetal()
    {
        // Sample points come from GetCorner, called with the collider and a pair of factors. The
        // pairs here run from -1 to 1, and values such as -0.9, -0.5 and 0.5 give points between
        // the ends.
        Vector2 extraTopLeft = usefulMethods.GetCorner(collide, -1, 1);
        Vector2 topLeft = usefulMethods.GetCorner(collide, -0.9f, 1);
        Vector2 topCenter = usefulMethods.GetCorner(collide, 0, 1);
        Vector2 topRight = usefulMethods.GetCorner(collide, 1, 1);
        Vector2 extraTopRight = usefulMethods.GetCorner(collide, 0.9f, 1);

        Vector2 extraBottomLeft = usefulMethods.GetCorner(collide, -1, -1);
        Vector2 bottomCenter = usefulMethods.GetCorner(collide, 0, -1);
        Vector2 bottomRight = usefulMethods.GetCorner(collide, 1, -1);

        Vector2 middleLeft = usefulMethods.GetCorner(collide, -1, 0);
        Vector2 middleRight = usefulMethods.GetCorner(collide, 1, 0);

        // Only the three upward rays, from topLeft, extraTopRight and topCenter, use
        // ceilingDistanceCheck, and only they decide ceiling magnetism.
        RaycastHit2D raycastCeilingLeft = Physics2D.Raycast(topLeft, Vector2.up, ceilingDistanceCheck, metal);
        RaycastHit2D raycastCeilingRight = Physics2D.Raycast(extraTopRight, Vector2.up, ceilingDistanceCheck, metal);

        RaycastHit2D raycastRightTop = Physics2D.Raycast(topRight, Vector2.right, metalDistanceCheck, metal);
        RaycastHit2D raycastRightMiddle = Physics2D.Raycast(middleRight, Vector2.right, metalDistanceCheck, metal);
        RaycastHit2D raycastRightBottom = Physics2D.Raycast(bottomRight, Vector2.right, metalDistanceCheck, metal);

        RaycastHit2D raycastBottomRight = Physics2D.Raycast(usefulMethods.GetCorner(collide, 0.5f, -1), Vector2.down, metalDistanceCheck, metal);
        RaycastHit2D raycastBottomLeft = Physics2D.Raycast(usefulMethods.GetCorner(collide, -0.5f, -1), Vector2.down, metalDistanceCheck, metal);
        
        RaycastHit2D raycastLeftBottom = Physics2D.Raycast(extraBottomLeft, Vector2.left, metalDistanceCheck, metal);
        RaycastHit2D raycastLeftMiddle = Physics2D.Raycast(middleLeft, Vector2.left, metalDistanceCheck, metal);
        RaycastHit2D raycastLeftTop = Physics2D.Raycast(extraTopLeft, Vector2.left, metalDistanceCheck, metal);

        RaycastHit2D raycastBottomCenter = Physics2D.Raycast(bottomCenter, Vector2.down, metalDistanceCheck, metal);
        RaycastHit2D raycastCeilingCenter = Physics2D.Raycast(topCenter, Vector2.up, ceilingDistanceCheck, metal);

        // These debug rays are visual only and have no effect on the result.
        Debug.DrawRay(extraTopLeft, Vector2.up * ceilingDistanceCheck, Color.red);
        Debug.DrawRay(topRight, Vector2.up * ceilingDistanceCheck, Color.red);

        Debug.DrawRay(topRight, Vector2.right * metalDistanceCheck);
        Debug.DrawRay(middleRight, Vector2.right * metalDistanceCheck);
        Debug.DrawRay(bottomRight, Vector2.right * metalDistanceCheck);

        Debug.DrawRay(usefulMethods.GetCorner(collide, -0.5f, -1), Vector2.down * metalDistanceCheck);
        Debug.DrawRay(usefulMethods.GetCorner(collide, 0.5f, -1), Vector2.down * metalDistanceCheck);
        
        Debug.DrawRay(extraBottomLeft, Vector2.left * metalDistanceCheck);
        Debug.DrawRay(middleLeft, Vector2.left * metalDistanceCheck);
        Debug.DrawRay(extraTopLeft, Vector2.left * metalDistanceCheck);

        Debug.DrawRay(bottomCenter, Vector2.down * metalDistanceCheck);
        Debug.DrawRay(topCenter, Vector2.up * ceilingDistanceCheck, Color.red);

        // The ceiling state is recorded on every call, whether or not any side or floor ray hits.
        if (raycastCeilingLeft || raycastCeilingCenter || raycastCeilingRight)
        {
            magnetizedToCeiling = true;
        }

        else
        {
            magnetizedToCeiling = false;
        }

        // A hit on any one of the twelve rays counts as touching metal. Contact on a particular
        // side is not required.
        if (raycastCeilingLeft || raycastCeilingCenter || raycastCeilingRight || raycastRightTop || raycastRightMiddle || raycastRightBottom || raycastBottomRight || raycastBottomLeft || raycastLeftBottom || raycastLeftMiddle || raycastLeftTop || raycastBottomCenter)
        {
            return true;
        }

        return false;
    }
}
