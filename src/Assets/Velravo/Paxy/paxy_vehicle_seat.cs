using UnityEngine;

[System.Serializable]
public class PaxyVehicleSeat : MonoBehaviour
{
    /// <summary>
    /// The controller tracks the driver seat separately in vehicleDriverSeat.
    /// </summary>
    public PaxyVehicleSeatType vehicleSeatType;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
