/*
 * Adds an idle sway and a slow zoom to a camera while a building is active. The camera drifts left
 * and right, and up and down, on separate timers that flip direction, and its field of view swings
 * between 55 and 60.
 */
using UnityEngine;

public class CameraMove : GameClass
{
    public  Camera cameraToMove;

    /// <summary>
    /// The sway speeds and leg times set the swing range: 0.2 units/s over 10 s is 2 units
    /// horizontally, and 0.15 units/s over 12 s is 1.8 units vertically.
    /// </summary>
    private const float horizontalTimeTotal = 10f;
    private const float verticalTimeTotal   = 12f;
    private const float horizontalModifier  = 0.2f;
    private const float verticalModifier    = 0.15f;

    private bool moveLeft;
    private bool moveUp;
    private float horizontalTime;
    private float verticalTime;
    private bool zoomIn = false;

    void Start()
    {
        // Starting at half time makes the first leg half as long, so the drift swings evenly
        // around the start point, about ±1 unit horizontally and ±0.9 vertically.
        horizontalTime = horizontalTimeTotal / 2;
        verticalTime = verticalTimeTotal / 2;
    }


    void Update()
    {
        if (GetActiveBuilding() == null)
        {
            return;
        }

        // The camera faces the fixed direction (0, -11, 35) each frame, which is the reverse of
        // CameraManager's default offset. Translate then moves in this local frame.
        transform.LookAt(transform.position + new Vector3(0, -11, 35));

        if (horizontalTime <= 0)
        {
            horizontalTime = horizontalTimeTotal;

            if (moveLeft)
            {
                moveLeft = false;
            }
            else
            {
                moveLeft = true;
            }
        }


        horizontalTime -= Time.deltaTime;

        if (moveLeft)
        {
            transform.Translate(Vector3.left * horizontalModifier * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.right * horizontalModifier * Time.deltaTime);
        }


        if (verticalTime <= 0)
        {
            verticalTime = verticalTimeTotal;

            if (moveUp)
            {
                moveUp = false;
            }
            else
            {
                moveUp = true;
            }
        }

        verticalTime -= Time.deltaTime;

        if (moveUp)
        {
            transform.Translate(Vector3.up * verticalModifier * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down * verticalModifier * Time.deltaTime);
        }

        if (zoomIn)
        {
            // At 0.1 degrees per second, each 5-degree zoom leg takes about 50 seconds.
            if (cameraToMove.fieldOfView > 55)
            {
                cameraToMove.fieldOfView -= Time.deltaTime * 0.1f;
            }
            else
            {
                zoomIn = false;
            }
        }
        else
        {
            if (cameraToMove.fieldOfView < 60)
            {
                cameraToMove.fieldOfView += Time.deltaTime * 0.1f;
            }
            else
            {
                zoomIn = true;
            }
        }
    }
}
