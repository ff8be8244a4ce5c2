using UnityEngine;

/// <summary>
/// Holds the cars of the car-select row and steps through them, wrapping at both ends.
/// </summary>
public class buyCarScript : MonoBehaviour
{
    public GameObject[] cars;

    private int __actualCar;

    public GameObject getFirstCar()
    {
        __actualCar = 0;
        return cars[__actualCar];
    }

    public GameObject getNextCar()
    {
        __actualCar++;
        if (__actualCar > cars.Length - 1)
            __actualCar = 0;
        return cars[__actualCar];
    }

    /// <summary>
    /// The previous car; before the first comes the last.
    /// </summary>
    public GameObject getLastCar()
    {
        __actualCar--;
        if (__actualCar < 0)
            __actualCar = cars.Length - 1;
        return cars[__actualCar];
    }
}
