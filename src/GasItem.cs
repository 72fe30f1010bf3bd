/*
 * When a collider tagged Car enters its trigger, it adds 30 gas to the CarHandler found once in
 * Start through the Car tag, then destroys itself.
 */
using UnityEngine;

public class GasItem : MonoBehaviour
{
    private CarHandler carHandler;

    private void Start()
    {
        carHandler = GameObject.FindGameObjectWithTag("Car")?.GetComponent<CarHandler>();
        if (carHandler == null)
        {
            Debug.LogWarning("CarHandler not found. Please make sure the car has the 'Car' tag.");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Car"))
        {
            if (carHandler != null)
            {
                carHandler.AddGas(30);

                Destroy(gameObject);
            }
            else
            {
                // With no handler the item is not destroyed and stays in the scene.
                Debug.LogWarning("CarHandler is not assigned, cannot add gas.");
            }
        }
    }
}
