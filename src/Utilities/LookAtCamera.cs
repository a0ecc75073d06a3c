/*
 * Turns this object to face a camera every frame, optionally clearing its Y rotation.
 */
using UnityEngine;

namespace Utilities
{
  public class LookAtCamera : MonoBehaviour
  {
    public Camera cameraToLookAt;
    public bool bClearYRotate;

    // Use this for initialization
    void Start()
    {
      if (cameraToLookAt == null)
      {
        // Falls back to the main camera when none is assigned in the inspector.
        cameraToLookAt = Camera.main;
      }
    }

    // Update is called once per frame
    void Update()
    {
      transform.LookAt(cameraToLookAt.transform);
      if (bClearYRotate)
      {
        // Setting the Y Euler angle to zero after LookAt fixes the yaw and keeps the X and Z tilt
        // toward the camera.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 0, transform.eulerAngles.z);
      }
    }
  }
}
