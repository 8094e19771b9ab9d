using UnityEngine;

/// <summary>
/// Idle sway: the camera drifts on separate 10 s and 12 s cycles so the motion rarely repeats.
/// </summary>
public class CameraMove : GameClass
{
    public  Camera cameraToMove;

    private const float hortTimeTotal  = 10f;
    private const float vertiTimeTotal = 12f;
    private const float hortiModifer   = 0.2f;
    private const float vertiModifer   = 0.15f;

    private bool moveLeft;
    private bool moveUp;
    private float horiTime;
    private float vertiTime;
    private bool zoomIn = false;

    void Start()
    {
        // Starting halfway through each cycle keeps the sway centred on the start position, not
        // off to one side.
        horiTime = hortTimeTotal / 2;
        vertiTime = vertiTimeTotal / 2;
    }


    void Update()
    {
        if (GetActiveBuilding() == null)
        {
            return;
        }

        // Aims along (0, -11, 35), the reverse of the default camera offset, so the view stays on
        // the street.
        transform.LookAt(transform.position + new Vector3(0, -11, 35));

        if (horiTime <= 0)
        {
            horiTime = hortTimeTotal;

            if (moveLeft)
            {
                moveLeft = false;
            }
            else
            {
                moveLeft = true;
            }
        }


        horiTime -= Time.deltaTime;

        if (moveLeft)
        {
            transform.Translate(Vector3.left * hortiModifer * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.right * hortiModifer * Time.deltaTime);
        }


        if (vertiTime <= 0)
        {
            vertiTime = vertiTimeTotal;

            if (moveUp)
            {
                moveUp = false;
            }
            else
            {
                moveUp = true;
            }
        }

        vertiTime -= Time.deltaTime;

        if (moveUp)
        {
            transform.Translate(Vector3.up * vertiModifer * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down * vertiModifer * Time.deltaTime);
        }

        if (zoomIn)
        {
            // Field of view drifts back and forth between 55 and 60 at 0.1 degrees per second.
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
