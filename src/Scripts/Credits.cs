/*
 * Scrolls this object upward at speed units per second and holds it at stop whenever its y is at
 * or below stop.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{

    public float start, stop, speed;

    void Start()
    {

    }

    void Update()
    {
        transform.Translate(0, speed*Time.deltaTime, 0);
        if (transform.position.y <= stop)
        {
            transform.position = new Vector2(transform.position.x, stop);
        }
    }
}
