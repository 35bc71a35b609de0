/*
 * Keeps the server session alive from inside the scene. Update sends a heartbeat every 180
 * realtime seconds. On resume after a pause longer than 600 seconds, it marks the session stale
 * and verifies it again through a coroutine, with the waiting layer shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using LitJson;
using UnityEngine;

public class SessionKeeper : MonoBehaviour
{
    private const int HEART_INTERVAL = 180;

    private float lastPauseTime;
    private float lastHeartTime;

    private float refreshInterval = 600f ;

    NetWorkMananger net;

    void Start()
    {
         net = NetWorkMananger.Instance;
    }

    IEnumerator RefreshSession( float waitime )
    {
        yield return new WaitForSecondsRealtime(waitime);

        net.VerifySession(VerifySessionCallback, true);
    }

    void VerifySessionCallback( bool suc )
    {
        if (!suc) {
            return;
        }
        
        print("verify session success");
    }
    // Update is called once per frame
    void Update()
    {
        // lastHeartTime starts at 0, so the first heartbeat is sent 180 seconds after startup.
        if (Time.realtimeSinceStartup - lastHeartTime >= HEART_INTERVAL)
        {
            lastHeartTime = Time.realtimeSinceStartup;
			net.BeHeart();
        }
    }

    void OnApplicationPause(bool pause)
    {
        print("pause:"+pause);
        if (pause) {
            lastPauseTime = Time.realtimeSinceStartup;
            return;
        }

        // Uses real time, so time spent paused counts. Example: paused at 100 s and resumed at 800
        // s gives 700, which is over 600.
        float interval = Time.realtimeSinceStartup - lastPauseTime;
        print("pause interval:" + interval);
        if (interval > refreshInterval )
        {
            NetWorkMananger.Instance.IsSessionFresh = false;

             StartCoroutine( RefreshSession(0) );
        }
    }
}
