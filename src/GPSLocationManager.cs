using UnityEngine;
using System.Collections;

public class GPSLocationManager : MonoBehaviour
{
    private const int MAX_TIME = 10;

    private float latitude = 0.0f;

    private float longitude = 0.0f;

    private System.Action<bool> callbcak;

    public GPSLocationManager()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Sets a default position, then starts StartGPS, which reads the location service and calls
    /// back with whether it got a fix; callback must not be null.
    /// </summary>
    public void StartGetLocation(System.Action<bool> callback)
    {
        callbcak = callback;

        latitude = 39.931904f;
        longitude = 116.44843f;

        StartCoroutine(StartGPS());
    }

    IEnumerator StartGPS()
    {
        bool success = false;
        if (!Input.location.isEnabledByUser)
        {
            success = false;
        }

        Input.location.Start();

        // One poll per second, so waiting for initialization is capped at about MAX_TIME seconds.
        int maxWait = MAX_TIME;
        // Wait until service initializes
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1.0f);
            maxWait--;
        }

        // Service didn't initialize in 10 seconds
        if (maxWait < 1)
        {
            success = false;
        }

        if (maxWait < 1 || Input.location.status != LocationServiceStatus.Running)
        {
            success = false;
        }
        else
        {
            latitude = Input.location.lastData.latitude;
            longitude = Input.location.lastData.longitude;
            success = true;
        }

        // The service runs only for this one reading and is stopped before the callback.
        Input.location.Stop();

        callbcak(success);
    }

    public float Latitude
    {
        get { return latitude; }
    }

    public float Longitude
    {
        get { return longitude; }
    }
}
