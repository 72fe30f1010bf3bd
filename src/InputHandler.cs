/*
 * Each key press sets the car's target lane: D calls MoveLeft (x = -2.5) and A calls MoveRight (x
 * = 2.5).
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    [SerializeField]
    private CarHandler carHandler;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            carHandler.MoveLeft();
        }
        
        if (Input.GetKeyDown(KeyCode.A))
        {
            carHandler.MoveRight();
        }
    }
}
