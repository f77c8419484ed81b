using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public enum PaxyVehicleSeatType
{
    Driver = 0,
    Passanger = 1
}

/// <summary>
/// VehicleEnter runs once on seating and VehicleUpdate every frame from the vehicle. VehicleExit
/// runs before the vehicle forgets the driver.
/// </summary>
public interface PaxyVehicleDriver
{
    void VehicleEnter(PaxyVehicleController vehicle);

    void VehicleUpdate(PaxyVehicleController vehicle);

    void VehicleExit(PaxyVehicleController vehicle);
}

public class PaxyVehicleController : MonoBehaviour
{
    // Seats inside vehicle.
    public List<PaxyVehicleSeat> vehicleSeats;

    // Driver seat -- also must be found within seat list.
    public PaxyVehicleSeat vehicleDriverSeat;

    // Vehicle Engine
    public PaxyVehicleEngine vehicleEngine;

    // Player who is driving.
    public PaxyVehicleDriver vehicleDriver;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsDriverSeatOccupied())
        {
            // The driver's vehicle input is only read through this call.
            vehicleDriver.VehicleUpdate(this);
        }
    }

    // Is the driver seat occupied? This is required
    // because the driver seat can not be interacted with
    // like any of the other seats (to enter or leave).
    public bool IsDriverSeatOccupied()
    {
        return vehicleDriver != null;
    }

    // Interact with vehicle.
    public void VehicleEnter(PaxyVehicleDriver vehicleDriver)
    {
        // Ignored while occupied, so a second driver cannot take over.
        if (IsDriverSeatOccupied() == false)
        {
            this.vehicleDriver = vehicleDriver;
            this.vehicleDriver.VehicleEnter(this);
        }
    }

    public void VehicleExit(PaxyVehicleDriver vehicleDriver)
    {
        // The argument is not compared; whoever currently drives is removed.
        if (IsDriverSeatOccupied() == true)
        {
            // The callback runs before clearing, so the driver still sees a consistent vehicle.
            this.vehicleDriver.VehicleExit(this);
            this.vehicleDriver = null;
        }
    }
}
