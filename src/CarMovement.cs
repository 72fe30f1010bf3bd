/*
 * Gives a car constant forward motion: gravity is off, and every physics step sets z velocity to
 * speed, zeroes x and keeps y.
 */
using UnityEngine;

public class CarMovement : MonoBehaviour
{
    private float speed = 10f; 

    private Rigidbody rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }
        rb.useGravity = false;
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    private void FixedUpdate()
    {
        rb.velocity = new Vector3(0, rb.velocity.y, speed);
    }
}
