using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Fuel from 0 to 1, starting full, drains while driving; running empty stops the car.
/// </summary>
public class fuelManager : MonoBehaviour
{
    // Fuel used per second of scaled time, e.g. 0.02 empties a full tank in 50 s.
    public float fuelConsumption = 0.02f;
    public Slider fuelSlider;

    public ChallengeTimer cT;

    public float __fuel = 1f;
    private carGameController cGC;

    void Start()
    {
        cGC = GetComponent<carGameController>();
    }

    void Update()
    {
        // Once empty, driveEnable is false, so this runs out only once.
        if (cGC.driveEnable)
        {
            __fuel -= fuelConsumption * Time.deltaTime;
            if (__fuel <= 0f)
            {
                __fuel = 0f;
                cGC.driveEnable = false;
                if (cT != null)
                    cT.gameObject.SendMessage("fuelEmpty");
            }
        }

        if (fuelSlider != null)
            fuelSlider.value = __fuel;
    }

    public void addFuel(float amount)
    {
        __fuel += amount;
        if (__fuel > 1f)
            __fuel = 1f;
    }
}
