// Each job on the example's scene, with input as the start gives it.
using UnityEngine;
using Xunit;

// The stand-in's state is static, as the engine's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each job of the player, camera and car scripts on a fresh scene from PaxyExample.Build,
/// feeding input lines through PaxyExample.Frame and checking positions, directions and wheel
/// values afterward. Every test begins with Build, which clears the static PlayerLoop and Input, so
/// tests don't share a scene; the assembly attribute keeps them from running at once. Seated gives
/// a player already in the car. AssertStep, AssertLooksAt and AssertNear compare vectors within a
/// small tolerance.
/// </summary>
public class PaxyTests
{
    [Fact]
    public void WalksAndRunsAlongTheCameraAndTurnsTowardItsAngle()
    {
        PaxyPlayerController player = PaxyExample.Build();
        PaxyExample.Frame("Look X=100");
        Transform camera = player.playerCameraController.GetCameraTransform();
        // Time.deltaTime is 1/60, so 7.5/60 and 11.5/60 per frame are steps of 7.5 and 11.5 units
        // a second, walking and with LeftShift held.
        Vector3 forward = Quaternion.Euler(0, 200, 0) * Vector3.forward;
        AssertStep(player, "Forward=1", forward * (7.5f / 60));
        AssertStep(player, "Forward=1,LeftShift", forward * (11.5f / 60));
        AssertStep(player, "Sideward=1", camera.TransformDirection(Vector3.right) * (7.5f / 60));
        for (int frame = 0; frame < 30; frame++)
        {
            PaxyExample.Frame("Forward=1");
        }
        // After 30 frames of walking the test expects the player's forward at a yaw of 20 degrees.
        AssertNear(Quaternion.Euler(0, 20, 0) * Vector3.forward, player.transform.TransformDirection(Vector3.forward));
    }

    [Fact]
    public void JumpLiftsThePlayerAndGravityBringsItBack()
    {
        PaxyPlayerController player = PaxyExample.Build();
        // The first frame runs Start on every behaviour; Jump comes a frame later.
        PaxyExample.Frame("");
        PaxyExample.Frame("Jump");
        Assert.True(player.transform.position.y > 0);
        for (int frame = 0; frame < 60; frame++)
        {
            PaxyExample.Frame("");
        }
        // Sixty frames at 1/60 is one second of falling, and CharacterController.Move clamps y at
        // zero and sets isGrounded.
        Assert.True(player.transform.position.y == 0 && player.playerCharacterController.isGrounded);
    }

    [Fact]
    public void FollowCameraTurnsAndMovesWithinThePlayersClamps()
    {
        PaxyPlayerController player = PaxyExample.Build();
        PaxyCameraController follow = player.playerCameraController;
        PaxyExample.Frame("Look X=50,Look Y=-2,Scroll=-5");
        // Scroll=-5 moves the distance from 5 to 6 and Look Y=-2 the height from 2 to 2.4, on a
        // yaw of 10 degrees.
        Vector3 offset = Quaternion.Euler(0, 10, 0) * Vector3.forward * 6;
        offset.y = 2.4f;
        AssertNear(player.transform.position + offset, follow.GetCameraTransform().position);
        AssertLooksAt(follow.GetCameraTransform(), player.transform);

        // Extreme input in each direction pins height and distance to their limits, 1 and 10.
        PaxyExample.Frame("Look Y=-100,Scroll=100");
        Assert.Equal((10f, 1f), (follow.controlHeight, follow.controlDistance));
        PaxyExample.Frame("Look Y=100,Scroll=-100");
        Assert.Equal((1f, 10f), (follow.controlHeight, follow.controlDistance));
    }

    [Fact]
    public void VehicleEnterSeatsThePlayerOnTheDriverSeatOnce()
    {
        PaxyPlayerController player = Seated();
        Assert.False(player.playerOnFoot || player.playerCharacterController.enabled);
        Assert.Same(player, player.car.vehicleDriver);
        AssertNear(player.car.vehicleDriverSeat.transform.position, player.transform.position);
        // VehicleEnter is still held, so GetButtonDown is false and the player stays seated.
        PaxyExample.Frame("VehicleEnter");
        Assert.False(player.playerOnFoot);
    }

    [Fact]
    public void DrivingReachesTheWheels()
    {
        PaxyPlayerController player = Seated();
        PaxyVehicleAxleInfo front = player.car.vehicleEngine.vehicleAxleInfos[0];
        PaxyVehicleAxleInfo rear = player.car.vehicleEngine.vehicleAxleInfos[1];
        PaxyExample.Frame("Accelerate=0.5,Steer=-1,Handbrake");
        // Accelerate 0.5 times engineMotorTorqueMax 400 gives 200 on the motor axle only; Steer -1
        // times engineSteeringAngleMax 30 gives -30 on the steering axle only.
        Assert.Equal((0f, 200f, -30f, 0f), (front.leftWheel.motorTorque, rear.rightWheel.motorTorque, front.rightWheel.steerAngle, rear.leftWheel.steerAngle));
        Assert.Equal(1000, rear.rightWheel.brakeTorque);
        Transform wheel = front.leftWheel.transform;
        // The mesh child is expected to follow the collider's pose, turned by the -30 steer angle.
        AssertNear(wheel.position, wheel.GetChild(0).position);
        AssertNear(Quaternion.Euler(0, -30, 0) * Vector3.forward, wheel.GetChild(0).TransformDirection(Vector3.forward));

        // The empty frame releases Handbrake, so the next one is a fresh press and the test
        // expects the brake off again.
        PaxyExample.Frame("");
        PaxyExample.Frame("Handbrake");
        Assert.Equal(0, rear.rightWheel.brakeTorque);
    }

    [Fact]
    public void EngineReadsTheWheelsAndTheRigidbody()
    {
        PaxyVehicleEngine engine = PaxyExample.Build().car.vehicleEngine;
        engine.vehicleAxleInfos[0].leftWheel.rpm = 100;
        engine.vehicleAxleInfos[1].rightWheel.rpm = 500;
        engine.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
        PaxyExample.Frame("");
        // 150 is the mean of the four wheels' rpm (100, 500 and two at zero); 5 is the magnitude
        // of (3, 0, 4).
        Assert.Equal((150f, 5f), (engine.GetEngineRPM(), engine.GetVehicleSpeed()));
    }

    [Fact]
    public void VehicleEnterWhileSeatedPutsThePlayerBackOnFootOnce()
    {
        PaxyPlayerController player = Seated();
        PaxyExample.Frame("");
        PaxyExample.Frame("VehicleEnter");
        Assert.True(player.playerOnFoot && player.playerCharacterController.enabled);
        Assert.Null(player.car.vehicleDriver);
        // The player is expected five units above the driver seat.
        AssertNear(player.car.vehicleDriverSeat.transform.position + new Vector3(0, 5, 0), player.transform.position);
        PaxyExample.Frame("VehicleEnter");
        Assert.True(player.playerOnFoot);
    }

    [Fact]
    public void OccupiedCarTakesNoSecondDriverAndBareWheelsArePassedOver()
    {
        PaxyPlayerController player = Seated();
        // The replacement collider has no child mesh, and the frame must run without it.
        player.car.vehicleEngine.vehicleAxleInfos[0].leftWheel = new GameObject("Bare wheel").AddComponent<WheelCollider>();
        PaxyExample.Frame("");
        player.car.VehicleEnter(new GameObject("Other").AddComponent<PaxyPlayerController>());
        Assert.Same(player, player.car.vehicleDriver);
    }

    [Fact]
    public void IgnitionAndCarLightToggleWhileSeated()
    {
        PaxyVehicleEngine engine = Seated().car.vehicleEngine;
        PaxyExample.Frame("Ignition,CarLight");
        Assert.True(engine.IsEngineOn() && engine.IsLightOn());
        PaxyExample.Frame("");
        // The empty frame lets both buttons register as new presses, turning both off.
        PaxyExample.Frame("Ignition,CarLight");
        Assert.False(engine.IsEngineOn() || engine.IsLightOn());
    }

    [Fact]
    public void FirstPersonLooksAlongTheAngleAndCarViewTurnsWithTheCar()
    {
        PaxyPlayerController player = PaxyExample.Build(PaxyCameraControllerMode.FirstPerson);
        PaxyExample.Frame("Look X=100");
        Transform camera = player.playerCameraController.GetCameraTransform();
        AssertNear(player.transform.position, camera.position);
        AssertNear(Quaternion.Euler(0, 20, 0) * Vector3.forward, camera.TransformDirection(Vector3.forward));

        player = PaxyExample.Build(PaxyCameraControllerMode.CarView);
        PaxyExample.Frame("VehicleEnter");
        // A 90-degree turn about y points the car's forward along +x, so the expected camera sits
        // at (5, 2, 0) from the player: controlDistance 5 along +x, controlHeight 2 up.
        player.car.transform.rotation = Quaternion.Euler(0, 90, 0);
        PaxyExample.Frame("");
        camera = player.playerCameraController.GetCameraTransform();
        AssertNear(player.transform.position + new Vector3(5, 2, 0), camera.position);
        AssertLooksAt(camera, player.transform);
    }

    private static PaxyPlayerController Seated()
    {
        PaxyPlayerController player = PaxyExample.Build();
        PaxyExample.Frame("VehicleEnter");
        return player;
    }

    // A frame of the line moves the player by the step along the ground.
    private static void AssertStep(PaxyPlayerController player, string line, Vector3 step)
    {
        Vector3 start = player.transform.position;
        // Only motion along the ground is compared.
        step.y = 0;
        PaxyExample.Frame(line);
        AssertNear(start + step, player.transform.position);
    }

    private static void AssertLooksAt(Transform camera, Transform target)
    {
        Vector3 toTarget = target.position - camera.position;
        AssertNear(toTarget.normalized, camera.TransformDirection(Vector3.forward));
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // The tolerance absorbs float rounding in the quaternion math.
        Assert.True((expected - actual).magnitude < 0.001f);
    }
}
