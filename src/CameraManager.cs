/*
 * Moves the camera rig toward a target set through MoveMainCameraX, easing it there each frame in
 * Update. The target is the given x plus the active building's own offset, or the fixed offset (0,
 * 11, -35) when there is no active building.
 */
using UnityEngine;

public class CameraManager : GameClass
{
    public Camera mainCamera;
    public Transform cameraHolder;
    public Vector3 targetDestination = new Vector3(0, 0, 0);

    public void MoveMainCameraX(float newX)
    {
        Vector3 offset = new Vector3(0, 0, 0);

        if (GetActiveBuilding() != null)
        {
            offset = GetActiveBuilding().GetBuildingOffset();
        }
        else
        {
            offset = new Vector3(0, 11, -35);
        }


        // Only x comes from the caller; the offset supplies y and z. For example, x 15 with offset
        // (0, 9, -35) gives (15, 9, -35).
        targetDestination = new Vector3(newX, 0, 0) + offset;
    }

    void Update()
    {
        // Each frame covers deltaTime × 5 of the remaining distance, about 8% at 60 fps, so the
        // motion eases out near the target.
        cameraHolder.position = Vector3.Lerp(cameraHolder.position, targetDestination, Time.deltaTime * 5);
    }
}
