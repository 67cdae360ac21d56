/*
 * Drives this object around a looped list of waypoints, matching each target's height to the
 * followed car, and stops it while the car is farther away than MaxDistanceToCar, resuming at the
 * saved speed once the car is back in range.
 */
using UnityEngine;

public class StopDriver : MonoBehaviour
{
    public Transform[] WayPoints;

    public float speed;

    public float MaxDistanceToCar;

    private float tempSpeed;

    private int i, iMax;
    public Transform CarFollow;

    private float Distans;
    // Start is called before the first frame update
    void Start()
    {
        i = 0;

        iMax = WayPoints.Length;

        // The configured speed is kept here because Update overwrites speed with zero while the
        // car is out of range.
        tempSpeed = speed;

        transform.position = new Vector3(WayPoints[0].position.x, transform.position.y, WayPoints[0].position.z);
    }

    // Update is called once per frame
    void Update()
    {       
        // Moves the waypoint's own Transform, so each target's height follows the car every frame.
        WayPoints[i].position = new Vector3(WayPoints[i].position.x,CarFollow.position.y, WayPoints[i].position.z);

        transform.position = Vector3.MoveTowards(transform.position, WayPoints[i].position, Time.deltaTime * speed);

        if (transform.position.x == WayPoints[i].position.x)
        {
            if (transform.position.z == WayPoints[i].position.z)
            {
                i++;

                // With three waypoints, reaching index 2 sends the next target back to index 0.
                if (i > iMax - 1)
                {
                    i = 0;
                }
            }
        }

        Distans = Mathf.Abs(Vector3.Distance(CarFollow.position, transform.position));

        if (Distans > MaxDistanceToCar)
        {
            speed = 0;            
        }
        else
        {
            speed = tempSpeed;
        }
    }
}
