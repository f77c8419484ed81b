using UnityEngine;

[System.Serializable]
public enum PaxyCameraControllerMode
{
    FirstPerson = 0,
    String = 1,
    CarView = 2
}

/// <summary>
/// Places one shared camera around controlTarget every frame according to controlMode; it writes
/// the camera transform but never the target.
/// </summary>
public class PaxyCameraController : MonoBehaviour
{
    // We use a fixed amera object here. We just move it around when switching to
    // different modes.
    [SerializeField] public Camera controlCamera;

    // Which mode is the camera controller controlling for the camera.
    [SerializeField] public PaxyCameraControllerMode controlMode;

    // Target to follow.
    [SerializeField] public Transform controlTarget;

    // How far away from the controlTarget?
    [SerializeField] public float controlDistance;

    // How high above the controlTarget?
    [SerializeField] public float controlHeight;

    // Angle to interpolate towards
    [SerializeField] public float controlAngle;

    private Vector3 cameraTargetPosition;

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        // A mode without a case here leaves the camera where it was last placed.
        switch (controlMode)
        {
            case PaxyCameraControllerMode.FirstPerson:
                controlCamera.transform.position = controlTarget.position;
                // Only yaw is applied, so the first-person view never pitches or rolls.
                controlCamera.transform.rotation = Quaternion.Euler(0, controlAngle, 0);
                break;

            case PaxyCameraControllerMode.String:
                // Height replaces y after the rotation, so it does not scale with distance. Angle
                // 0, distance 5, height 2 gives offset (0, 2, 5).
                Vector3 offset = (Quaternion.Euler(0, controlAngle, 0) * Vector3.forward) * controlDistance;
                offset.y = controlHeight;
                controlCamera.transform.position = controlTarget.position + offset;
                controlCamera.transform.LookAt(controlTarget);
                break;

            case PaxyCameraControllerMode.CarView:
                // The target's own rotation comes first, so the camera orbits relative to the
                // vehicle's heading.
                offset = (controlTarget.rotation * Quaternion.Euler(0, controlAngle, 0) * Vector3.forward) * controlDistance;
                offset.y = controlHeight;
                controlCamera.transform.position = controlTarget.position + offset;
                controlCamera.transform.LookAt(controlTarget);
                break;
        }
    }

    public Transform GetCameraTransform()
    {
        return controlCamera.transform;
    }
}
