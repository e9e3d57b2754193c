/*
 * Inspector flag that PlayerMovement reads from the player's parent at Start.
 */
using UnityEngine;

public class OneDieAllDie : MonoBehaviour
{
    public bool oneDieAllDie;
}
