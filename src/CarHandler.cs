/*
 * Moves the player car: each frame it pushes the Rigidbody toward negative z, eases x toward the
 * lane set by MoveLeft or MoveRight, and drains gas once per second. Obstacle triggers also drain
 * gas, and AddGas refills it. At zero or below, Update clamps gas and disables the component.
 */
using UnityEngine;

public class CarHandler : MonoBehaviour
{
    private float forwardSpeed = -15f;
    private float lateralSpeed = 5f;
    private float targetXPosition = 2.5f; 
    private float lerpSpeed = 5f; 

    [SerializeField]
    private Rigidbody rb;

    private int gasAmount = 100; 
    private int gasConsumptionRate = 10;
    private float timeSinceLastConsume = 0f;

    private void Start()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody>();
        }
        
        rb.position = new Vector3(targetXPosition, rb.position.y, rb.position.z);

        rb.isKinematic = false;
    }

    private void Update()
    {
        Vector3 forwardMovement = new Vector3(0, 0, forwardSpeed * Time.deltaTime);
        rb.MovePosition(rb.position + forwardMovement);
        
        Vector3 targetPosition = new Vector3(targetXPosition, rb.position.y, rb.position.z);
        // The lerp factor is lerpSpeed times frame time, so at 60 fps (5 × 1/60 ≈ 0.083) about 8%
        // of the remaining x gap closes each frame.
        rb.position = Vector3.Lerp(rb.position, targetPosition, lerpSpeed * Time.deltaTime);

        timeSinceLastConsume += Time.deltaTime;

        if (timeSinceLastConsume >= 1f)
        {
            ConsumeGas();
            // The timer restarts from zero, so with no pickups or hits the starting 100 gas lasts
            // ten ticks.
            timeSinceLastConsume = 0f;
        }

        if (gasAmount <= 0)
        {
            gasAmount = 0;
            Debug.Log("Game Over! No gas left.");
            enabled = false;
        }
    }

    public void MoveLeft()
    {
        targetXPosition = -2.5f;
        Debug.Log($"MoveLeft: New TargetXPosition = {targetXPosition}");
    }

    public void MoveRight()
    {
        targetXPosition = 2.5f; 
        Debug.Log($"MoveRight: New TargetXPosition = {targetXPosition}");
    }

    public void AddGas(int amount)
    {
        gasAmount += amount;
        Debug.Log($"Gas increased! Current gas: {gasAmount}");
    }

    private void ConsumeGas()
    {
        // Only a positive amount is reduced, but by the full rate, so 5 becomes -5 until Update
        // clamps it.
        if (gasAmount > 0)
        {
            gasAmount -= gasConsumptionRate;
            Debug.Log($"Gas consumed! Current gas: {gasAmount}");
        }
        else
        {
            gasAmount = 0;
            Debug.Log("Game Over! No gas left.");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Obstacle"))
        {
            ConsumeGas();
            Debug.Log("Hit an obstacle! Gas consumed.");

            Debug.Log("Collided with: " + other.gameObject.name);
        }
    }
}
