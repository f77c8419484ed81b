/*
 * Moves the player on foot each frame from input, steering a CharacterController relative to the
 * camera's facing, and in both on-foot and driving modes feeds look and scroll input into the
 * shared PaxyCameraController fields. Through the PaxyVehicleDriver callbacks the vehicle takes
 * over. VehicleEnter parents the player to the driver seat and stops on-foot movement,
 * VehicleUpdate turns input into engine commands each frame while seated, and VehicleExit
 * unparents the player above the seat. Enter and exit requests go through the car field's
 * controller, which calls back here, and two one-shot flags stop the press that made a change from
 * also triggering the reverse.
 */
using UnityEngine;

public class PaxyPlayerController : MonoBehaviour, PaxyVehicleDriver
{
    public PaxyCameraController playerCameraController;
    public CharacterController playerCharacterController;

    public PaxyVehicleController car;

    // Movement vector
    Vector3 playerMoveDirection = Vector3.zero;

    public float playerWalkingSpeed = 7.5f;
    public float playerRunningSpeed = 11.5f;
    public float playerJumpSpeed = 8.0f;
    public float playerGravity = 20.0f;

    public float playerLookSpeed = 0.2f;
    public float playerLookXSens = 1f;
    public float playerLookYSens = 1f;
    public float playerLookZSens = 1f;

    public float cameraHeightMin = 1;
    public float cameraDistanceMin = 1;
    public float cameraHeightMax = 10;
    public float cameraDistanceMax = 10;
    public float cameraEase = 8;
    public float cameraRotation = 0;
    public float cameraRotationTarget = 0;

    public bool playerOnFoot = true;
    /// <summary>
    /// Set on entering and cleared at the end of the next VehicleUpdate, so the button-down frame
    /// that entered cannot also exit; playerJustExitedCar does the same for exiting, checked and
    /// cleared in Update.
    /// </summary>
    private bool playerJustEnteredCar = false;
    private bool playerJustExitedCar = false;

    // Use this for initialization
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (playerOnFoot)
        {
            // Move forward / backward
            Transform playerCameraTransform = playerCameraController.GetCameraTransform();
            Vector3 forward = playerCameraTransform.TransformDirection(Vector3.forward);
            // Flattened to the ground plane and renormalized, so a camera pitched up or down still
            // gives full horizontal speed.
            forward = new Vector3(forward.x, 0, forward.z).normalized;
            Vector3 right = playerCameraTransform.TransformDirection(Vector3.right);

            bool isRunning = Input.GetKey(KeyCode.LeftShift);
            float curSpeedX = (isRunning ? playerRunningSpeed : playerWalkingSpeed) * Input.GetAxis("Forward");
            float curSpeedY = (isRunning ? playerRunningSpeed : playerWalkingSpeed) * Input.GetAxis("Sideward");

            // Vertical velocity is kept from the previous frame because the next line rebuilds the
            // vector from horizontal input only; without it gravity and jumps could not build up
            // over frames.
            float movementDirectionY = playerMoveDirection.y;
            playerMoveDirection = (forward * curSpeedX) + (right * curSpeedY);

            if (Input.GetButton("Jump") && playerCharacterController.isGrounded)
            {
                playerMoveDirection.y = playerJumpSpeed;
            }
            else
            {
                playerMoveDirection.y = movementDirectionY;
            }

            // Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
            // when the moveDirection is multiplied by deltaTime). This is because gravity should be applied
            // as an acceleration (ms^-2)
            if (!playerCharacterController.isGrounded)
            {
                playerMoveDirection.y -= playerGravity * Time.deltaTime;
            }

            // The body only turns toward the camera's heading while a movement axis is past half
            // deflection, so the camera can orbit a standing player.
            if (Mathf.Abs(Input.GetAxis("Forward")) > 0.5f || Mathf.Abs(Input.GetAxis("Sideward")) > 0.5f)
            {
                cameraRotationTarget = playerCameraController.controlAngle;
                float cameraRotationBetween = cameraRotationTarget - cameraRotation;
                // Eases by a fraction of the gap each frame: target 90, current 0, deltaTime 0.016
                // and cameraEase 8 give 0 + 90 * 0.128 = 11.52 degrees. Once the gap measured
                // before this step is under one degree, it snaps to the target.
                cameraRotation += cameraRotationBetween * Time.deltaTime * cameraEase;
                if (cameraRotationBetween < 1 && cameraRotationBetween > -1)
                {
                    cameraRotation = cameraRotationTarget;
                }
                transform.rotation = Quaternion.Euler(0, cameraRotation, 0);
            }

            // Move the controller
            playerCharacterController.Move(playerMoveDirection * Time.deltaTime);
        }
        // Upward Look Y lowers the camera height, which is clamped to
        // cameraHeightMin..cameraHeightMax; the angle on the next lines is left unclamped.
        playerCameraController.controlHeight += -Input.GetAxis("Look Y") * playerLookSpeed * playerLookYSens;
        playerCameraController.controlHeight = Mathf.Clamp(playerCameraController.controlHeight, cameraHeightMin, cameraHeightMax);

        playerCameraController.controlAngle += Input.GetAxis("Look X") * playerLookSpeed * playerLookXSens;

        // Scrolling up (positive y) pulls the camera closer, kept within
        // cameraDistanceMin..cameraDistanceMax.
        playerCameraController.controlDistance += -Input.mouseScrollDelta.y * playerLookSpeed * playerLookZSens;
        playerCameraController.controlDistance = Mathf.Clamp(playerCameraController.controlDistance, cameraDistanceMin, cameraDistanceMax);

        // Goes through the car field, whose controller calls back VehicleEnter here only if its
        // driver seat is empty.
        if (Input.GetButtonDown("VehicleEnter") && !playerJustExitedCar)
        {
            car.VehicleEnter(this);
        }

        if (playerJustExitedCar)
        {
            playerJustExitedCar = false;
        }
    }

    public void VehicleEnter(PaxyVehicleController vehicle)
    {
        // On-foot movement stops. With worldPositionStays false and localPosition zeroed, the
        // player sits at the seat's origin and moves with the car.
        playerCharacterController.enabled = false;
        playerOnFoot = false;
        transform.SetParent(vehicle.vehicleDriverSeat.transform, false);
        transform.localPosition = Vector3.zero;
        playerJustEnteredCar = true;
    }

    public void VehicleUpdate(PaxyVehicleController vehicle)
    {
        // Called by the vehicle each frame while this driver holds the seat. Axis values go
        // straight to the engine as fractions of its maxima, and the three buttons toggle their
        // state on the frame they go down.
        PaxyVehicleEngine vehicleEngine = vehicle.vehicleEngine;

        vehicleEngine.Accelerate(Input.GetAxis("Accelerate"));
        vehicleEngine.Steer(Input.GetAxis("Steer"));

        if (Input.GetButtonDown("Ignition"))
        {
            vehicleEngine.SetEngineOn(!vehicleEngine.IsEngineOn());
        }

        if (Input.GetButtonDown("CarLight"))
        {
            vehicleEngine.SetLightOn(!vehicleEngine.IsLightOn());
        }

        if (Input.GetButtonDown("Handbrake"))
        {
            vehicleEngine.SetHandBrakeOn(!vehicleEngine.IsHandBrakeOn());
        }

        Debug.Log("Car Speed:" + vehicleEngine.GetVehicleSpeed());

        // Skipped on the entry frame, because the button that entered is still reported as down.
        if (Input.GetButtonDown("VehicleEnter") && !playerJustEnteredCar)
        {
            car.VehicleExit(this);
        }

        if (playerJustEnteredCar)
        {
            playerJustEnteredCar = false;
        }
    }

    public void VehicleExit(PaxyVehicleController vehicle)
    {
        transform.SetParent(null, false);
        // With no parent, localPosition equals world position, so the player reappears five units
        // above the seat before the CharacterController is turned back on.
        transform.localPosition = vehicle.vehicleDriverSeat.transform.position + new Vector3(0, 5, 0);
        playerCharacterController.enabled = true;
        playerOnFoot = true;

        playerJustExitedCar = true;
    }
}
