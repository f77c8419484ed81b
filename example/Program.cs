// The start: builds the scene as a scene file would, then runs a frame for each line of standard
// input, as the engine's player loop would, and prints where everything stands after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class PaxyExample
{
    // The first argument is the camera mode: FirstPerson, String (the default) or CarView.
    public static void Main(string[] args)
    {
        // The output's F2 numbers then use a dot on any machine; the input parse names its culture
        // itself.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // An unknown or wrongly cased mode name throws before any frame runs.
        PaxyPlayerController player = args.Length > 0 ? Build(Enum.Parse<PaxyCameraControllerMode>(args[0])) : Build();
        PaxyVehicleEngine engine = player.car.vehicleEngine;
        // Axle 0 is the steering axle and axle 1 the motor axle, as Build lays them out, so steer
        // is read at the front and torque and brake at the rear.
        WheelCollider front = engine.vehicleAxleInfos[0].leftWheel;
        WheelCollider rear = engine.vehicleAxleInfos[1].leftWheel;
        string line;
        // Ends at the end of input; an empty line still runs a frame, with nothing held.
        while ((line = Console.ReadLine()) != null)
        {
            Frame(line);
            Console.WriteLine($"player {Format(player.transform.position)} {(player.playerOnFoot ? "on foot" : "in car")}"
                + $" | camera {Format(player.playerCameraController.GetCameraTransform().position)}"
                + $" | engine {OnOff(engine.IsEngineOn())}, lights {OnOff(engine.IsLightOn())}, handbrake {OnOff(engine.IsHandBrakeOn())}"
                + $" | torque {rear.motorTorque:F2}, steer {front.steerAngle:F2}, brake {rear.brakeTorque:F2}"
                + $" | rpm {engine.GetEngineRPM():F2}, speed {engine.GetVehicleSpeed():F2}");
        }
    }

    // A fresh scene, public fields set as the inspector would: the player, its camera, and a car with
    // a driver seat and two axles of two wheels. Gives back the player.
    public static PaxyPlayerController Build(PaxyCameraControllerMode cameraMode = PaxyCameraControllerMode.String)
    {
        // Without this, behaviours of an earlier Build would still run each frame.
        PlayerLoop.Clear();
        GameObject playerObject = new GameObject("Player");
        // Added before the camera's behaviour, so the player updates first in each frame.
        PaxyPlayerController player = playerObject.AddComponent<PaxyPlayerController>();
        player.playerCharacterController = playerObject.AddComponent<CharacterController>();

        GameObject cameraObject = new GameObject("Camera");
        PaxyCameraController cameraController = player.playerCameraController = cameraObject.AddComponent<PaxyCameraController>();
        cameraController.controlCamera = cameraObject.AddComponent<Camera>();
        cameraController.controlMode = cameraMode;
        cameraController.controlTarget = playerObject.transform;
        cameraController.controlDistance = 5;
        cameraController.controlHeight = 2;

        // The controller before the engine, so that a frame's input reaches the wheels in that frame.
        GameObject carObject = new GameObject("Car");
        carObject.transform.position = new Vector3(0, 0, 10);
        carObject.AddComponent<Rigidbody>();
        PaxyVehicleController car = player.car = carObject.AddComponent<PaxyVehicleController>();
        PaxyVehicleEngine engine = car.vehicleEngine = carObject.AddComponent<PaxyVehicleEngine>();
        engine.engineMotorTorqueMax = 400;
        engine.engineBrakeTorqueMax = 1000;
        engine.engineSteeringAngleMax = 30;
        engine.vehicleAxleInfos = new List<PaxyVehicleAxleInfo>
        {
            new PaxyVehicleAxleInfo { leftWheel = Wheel(carObject, -1, 1.5f), rightWheel = Wheel(carObject, 1, 1.5f), steering = true, brake = true },
            new PaxyVehicleAxleInfo { leftWheel = Wheel(carObject, -1, -1.5f), rightWheel = Wheel(carObject, 1, -1.5f), motor = true, brake = true }
        };
        // At (-0.5, 1, 10) in the world while the car is unturned.
        car.vehicleDriverSeat = Child(carObject, "Driver seat", new Vector3(-0.5f, 1, 0)).AddComponent<PaxyVehicleSeat>();
        car.vehicleDriverSeat.vehicleSeatType = PaxyVehicleSeatType.Driver;
        car.vehicleSeats = new List<PaxyVehicleSeat> { car.vehicleDriverSeat };
        return player;
    }

    // Runs a frame with a line's input: Name=value gives an axis, a bare Name holds a button or key.
    public static void Frame(string line)
    {
        Dictionary<string, float> axes = new Dictionary<string, float>();
        List<string> held = new List<string>();
        // Parts are trimmed and empty ones dropped, so a space inside a name such as Look X
        // survives.
        foreach (string part in line.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            string[] axis = part.Split('=');
            // A part with no '=' or more than one is taken as a held name.
            if (axis.Length == 2)
            {
                // A later value for the same axis wins; a bad number throws FormatException.
                axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else
            {
                held.Add(part);
            }
        }
        // Names missing from this line are released, so the next line holding them counts as a
        // fresh press.
        Input.SetFrame(axes, held);
        PlayerLoop.RunFrame();
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    // A wheel collider with a child as its visual mesh.
    private static WheelCollider Wheel(GameObject car, float x, float z)
    {
        GameObject wheel = Child(car, "Wheel", new Vector3(x, 0.4f, z));
        Child(wheel, "Wheel mesh", Vector3.zero);
        return wheel.AddComponent<WheelCollider>();
    }

    private static string Format(Vector3 vector)
    {
        return $"({vector.x:F2}, {vector.y:F2}, {vector.z:F2})";
    }

    private static string OnOff(bool state)
    {
        return state ? "on" : "off";
    }
}
