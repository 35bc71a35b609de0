/*
 * Restarts all particle systems found under this object at Start, first after rpTime seconds and
 * then every rpTime seconds.
 */
using UnityEngine;

public class ParticleRePlay : MonoBehaviour {

    private ParticleSystem[] particleSystems;

    [SerializeField]
    private float rpTime;

    void Start () {

        particleSystems = GetComponentsInChildren<ParticleSystem>();

        InvokeRepeating("ParticleSystemRePlay", rpTime, rpTime);
    }

    void ParticleSystemRePlay() 
    {
        foreach (var item in particleSystems)
        {
            item.Stop();
            item.Play();
        }
    }
}
