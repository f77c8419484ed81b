// Stands in for the Unity engine: the camera and the physics components. There is no physics solver:
// the ground is the plane y = 0, and what the solver would report keeps the value it was given.
namespace UnityEngine;

public class Camera : Behaviour
{
}

public class CharacterController : Behaviour
{
    // Whether the last move ended on the ground.
    public bool isGrounded { get; private set; }

    // Moves by the motion while enabled, stopping on the ground.
    public void Move(Vector3 motion)
    {
        if (!enabled)
        {
            return;
        }
        Vector3 position = transform.position + motion;
        isGrounded = position.y <= 0;
        if (isGrounded)
        {
            position.y = 0;
        }
        transform.position = position;
    }
}

public class WheelCollider : Component
{
    public float motorTorque;
    public float brakeTorque;
    public float steerAngle;
    /// <summary>
    /// A field here; in Unity rpm is read-only.
    /// </summary>
    public float rpm;

    // The collider's world position, and its world rotation turned by the steer angle about its up axis.
    public void GetWorldPose(out Vector3 pos, out Quaternion quat)
    {
        pos = transform.position;
        quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}
