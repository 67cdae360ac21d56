/*
 * Holds game-wide state in static fields that any script reads without an instance: money,
 * purchase flags and costs for the airport and speedway, sound, music and gyro settings, and which
 * cars are owned.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    public static int Money = 0;
    public static bool AirportInDevelopping = true;
    public static bool SpeedwayInDevelopping = true;

    public static int CarNumber;

    public static bool AirportIsBuyed = false;
    public static int AirportCost = 5000;

    public static bool SpeedwayIsBuyed = false;
    public static int SpeedwayCost = 10000;

    public static bool SoundIsOff = false;
    public static bool MusicIsOff = false;
    public static bool GyroIsOff = false;
    public static bool Sound_Toggle = true;
    public static bool Music_Toggle = true;

    /// <summary>
    /// Ten car slots; only slot 0 starts as owned.
    /// </summary>
    public static bool[] CarBuyed = { true, false, false, false, false, false, false, false, false, false };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
