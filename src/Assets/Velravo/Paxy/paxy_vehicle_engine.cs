/*
 * Applies the engine's stored torque, brake and steering values to the wheel colliders of each
 * listed axle every frame, following each axle's motor, brake and steering flags. It also moves
 * each wheel's first child to its collider's pose. The public setters only store scaled values or
 * flags, and the physics receives them on the next Update. Engine RPM is the mean rpm of every
 * listed wheel.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PaxyVehicleAxleInfo
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    /// <summary>
    /// Flags that choose which of the engine outputs reach this axle's two wheels.
    /// </summary>
    public bool motor;
    public bool steering;
    public bool brake;
}

[System.Serializable]
public class PaxyVehicleEngine : MonoBehaviour
{
    // Axle list
    public List<PaxyVehicleAxleInfo> vehicleAxleInfos;

    // Engine output
    public float engineMotorTorqueMax;
    public float engineBrakeTorqueMax;
    public float engineSteeringAngleMax;

    // Output used within update
    public float engineMotorTorque;
    public float engineBrakeTorque;
    public float engineSteeringAngle;

    /// <summary>
    /// When the handbrake is on, braking axles get engineBrakeTorqueMax instead of
    /// engineBrakeTorque; the ignition and light flags are only stored and read back in this class.
    /// </summary>
    public bool engineHandbrakeOn = false;
    public bool engineIgnitionOn = false;
    public bool engineLightOn = false;

    // Average engine gained from wheel speeds
    public float engineRpm;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reset before summing. For example, wheel rpms of 100, 100, 120 and 120 on two axles give
        // 440 / 4 = 110. An empty axle list gives 0 / 0, which is NaN for floats.
        engineRpm = 0;

        foreach (PaxyVehicleAxleInfo vehicleAxleInfo in vehicleAxleInfos)
        {
            if (vehicleAxleInfo.motor)
            {
                vehicleAxleInfo.leftWheel.motorTorque = engineMotorTorque;
                vehicleAxleInfo.rightWheel.motorTorque = engineMotorTorque;
            }

            if (vehicleAxleInfo.brake)
            {
                if (engineHandbrakeOn)
                {
                    vehicleAxleInfo.leftWheel.brakeTorque = engineBrakeTorqueMax;
                    vehicleAxleInfo.rightWheel.brakeTorque = engineBrakeTorqueMax;
                }
                else
                {
                    vehicleAxleInfo.leftWheel.brakeTorque = engineBrakeTorque;
                    vehicleAxleInfo.rightWheel.brakeTorque = engineBrakeTorque;
                }
            }

            if (vehicleAxleInfo.steering)
            {
                vehicleAxleInfo.leftWheel.steerAngle = engineSteeringAngle;
                vehicleAxleInfo.rightWheel.steerAngle = engineSteeringAngle;
            }

            engineRpm += vehicleAxleInfo.leftWheel.rpm;
            engineRpm += vehicleAxleInfo.rightWheel.rpm;

            ApplyLocalPositionToVisuals(vehicleAxleInfo.leftWheel);
            ApplyLocalPositionToVisuals(vehicleAxleInfo.rightWheel);
        }

        engineRpm /= vehicleAxleInfos.Count * 2;
    }

    public void ApplyLocalPositionToVisuals(WheelCollider collider)
    {
        // No mesh.
        if (collider.transform.childCount == 0)
        {
            return;
        }

        // Only the first child is treated as the wheel mesh; GetWorldPose gives the collider's
        // world pose with suspension travel and spin applied.
        Transform visualWheel = collider.transform.GetChild(0);

        Vector3 position;
        Quaternion rotation;

        collider.GetWorldPose(out position, out rotation);

        visualWheel.transform.position = position;
        visualWheel.transform.rotation = rotation;
    }

    //***********************  Public Methods  ******************************

    // Set max torque values
    public void Accelerate(float Strength)
    {
        // VehicleUpdate passes an input axis here, so -1..1 maps to full reverse..full forward
        // torque; for example, 0.5 with a max of 400 gives 200.
        engineMotorTorque = Strength * engineMotorTorqueMax;
    }

    public void Brake(float Strength)
    {
        engineBrakeTorque = Strength * engineBrakeTorqueMax;
    }

    public void Steer(float Strength)
    {
        engineSteeringAngle = Strength * engineSteeringAngleMax;
    }

    public float GetMaxSteerDegrees()
    {
        return engineSteeringAngleMax;
    }

    public void SetEngineOn(bool State)
    {
        engineIgnitionOn = State;
    }

    public bool IsEngineOn()
    {
        return engineIgnitionOn;
    }

    public void SetHandBrakeOn(bool State)
    {
        engineHandbrakeOn = State;
    }

    public bool IsHandBrakeOn()
    {
        return engineHandbrakeOn;
    }

    public void SetLightOn(bool State)
    {
        engineLightOn = State;
    }

    public bool IsLightOn()
    {
        return engineLightOn;
    }

    public float GetEngineRPM()
    {
        return engineRpm;
    }

    public float GetVehicleSpeed()
    {
        // Magnitude of this object's Rigidbody velocity in world units per second, looked up again
        // on each call.
        return GetComponent<Rigidbody>().velocity.magnitude;
    }

    public float GetOilPressure()
    {
        return 0;
    }

    public float GetFuelLevel()
    {
        return 0;
    }
}
