/*
 * Moves a non-static object toward Driver each frame, turning gradually to face it and halting
 * within MinDistanceToDriver; CarStop ends the chase and starts its smoke, which Awake keeps off
 * until then.
 */
using UnityEngine;

public class GoToDriver : MonoBehaviour
{
    public bool isStatic = false;
    public GameObject Driver;
    float Dist;
    Vector3 DriverDirection;
    public float MoveSpeed;
    public float rotationSpeed;
    public float MinDistanceToDriver;
    float TempMoveSpeed;
    bool isStoped;
    public GameObject Smoke;
    public float BlowForce;

    private void Awake()
    {
        Smoke.GetComponent<ParticleSystem>().Stop();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the configured speed so it can be restored once the driver moves out of range
        // again.
        TempMoveSpeed = MoveSpeed;
        isStoped = false;
    }

    // Update is called once per frame
    void Update()
    {
        if ((!isStoped)&&(!isStatic))
        {
            // DriverDirection trails the driver's position, so the facing turns gradually; a
            // higher rotationSpeed closes the gap faster.
            DriverDirection = Vector3.Lerp(DriverDirection, Driver.transform.position, Time.deltaTime * rotationSpeed);
            transform.LookAt(DriverDirection);
            transform.position = Vector3.MoveTowards(transform.position, Driver.transform.position, Time.deltaTime * MoveSpeed);
            Dist = Mathf.Abs(Vector3.Distance(Driver.transform.position, transform.position));

            // The zeroed speed applies from the next frame, since this frame's move has already
            // run.
            if (Dist < MinDistanceToDriver)
            {
                MoveSpeed = 0;
            }
            else
            {
                MoveSpeed = TempMoveSpeed;
            }
        }
    }

    public void CarStop(bool s)
    {
        isStoped = s;
        Smoke.GetComponent<ParticleSystem>().Play();
    }
}
