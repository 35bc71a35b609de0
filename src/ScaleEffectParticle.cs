/*
 * Rescales the particle systems and light ranges in this hierarchy from their values at Start.
 * Start walks the hierarchy once and stores each system's and light's base values. Update then
 * pushes fScale into Scale every frame. The Scale setter multiplies those stored bases by the new
 * factor, so changes never compound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleEffectParticle : MonoBehaviour {

    /// <summary>
    /// Holds the base values for every particle system found at Start; systems added later are not
    /// scaled.
    /// </summary>
    Dictionary<ParticleSystem, ParticleSystemData> pslist = new Dictionary<ParticleSystem, ParticleSystemData>();
    /// <summary>
    /// Starts at 0, so the first Update applies any nonzero fScale, including the default 1.
    /// </summary>
    private float scale;
    //in unity editor control
    public float fScale = 1f;

    //光源组件，档期需要控制Range(范围)
    Dictionary<Light, float> lightlist = new Dictionary<Light, float>();

    /// <summary>
    /// Snapshot of one system's values at Start; each later scale is computed from these.
    /// </summary>
    public class ParticleSystemData
    {
        public float startSize;
        public float startSpeed;

        public ParticleSystemShapeType shapeType;
        public float radius;
        public float boxX;
        public float boxY;
        public float boxZ;

        public Vector3 maxVelocity = new Vector3();
        public Vector3 minVelocity = new Vector3();

        public float maxLimitSpeed;
        public float minLimitSpeed;

        public Vector3 maxForce = new Vector3();
        public Vector3 minForce = new Vector3();
    }

    public Vector3 oldscale = new Vector3(1, 1, 1);

    // Use this for initialization
    void Start()
    {
        // Stores the local scale at Start; nothing below reads it.
        oldscale = transform.localScale;
        RecordScale(transform);
    }

    /// <summary>
    /// 遍历当前节点及其子级
    /// 如果有SHURIKEN或者Light类型组件则进行记录
    /// </summary>
    void RecordScale(Transform ts)
    {
        //光源
        if (ts.GetComponent<Light>() != null)
        {
            lightlist.Add(ts.GetComponent<Light>(), ts.GetComponent<Light>().range);
        }
        //粒子系统
        if (ts.GetComponent<ParticleSystem>() != null)
        {
            ParticleSystem particle = ts.GetComponent<ParticleSystem>();
            ParticleSystemData psd = new ParticleSystemData();
            psd.startSize = particle.startSize;
            psd.startSpeed = particle.startSpeed;

            // Radius and box are recorded only when the shape module is enabled at Start;
            // otherwise they keep 0.
            if (particle.shape.enabled)
            {
                var shape = particle.shape;

                psd.radius = shape.radius;
                psd.boxX = shape.box.x;
                psd.boxY = shape.box.y;
                psd.boxZ = shape.box.z;
            }

            // Only the constant min and max of each curve are read. They are recorded even while
            // the module is disabled.
            psd.maxVelocity = new Vector3(particle.velocityOverLifetime.x.constantMax, particle.velocityOverLifetime.y.constantMax, particle.velocityOverLifetime.z.constantMax);
            psd.minVelocity = new Vector3(particle.velocityOverLifetime.x.constantMin, particle.velocityOverLifetime.y.constantMin, particle.velocityOverLifetime.z.constantMin);

            psd.maxLimitSpeed = particle.limitVelocityOverLifetime.limit.constantMax;
            psd.minLimitSpeed = particle.limitVelocityOverLifetime.limit.constantMin;

            psd.maxForce = new Vector3(particle.forceOverLifetime.x.constantMax, particle.forceOverLifetime.y.constantMax, particle.forceOverLifetime.z.constantMax);
            psd.minForce = new Vector3(particle.forceOverLifetime.x.constantMin, particle.forceOverLifetime.y.constantMin, particle.forceOverLifetime.z.constantMin);

            pslist.Add(ts.GetComponent<ParticleSystem>(), psd);
        }
        // Depth-first recursion visits each transform once, so no component is added to a
        // dictionary twice.
        foreach (Transform item in ts)
        {
            RecordScale(item);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Assigning every frame costs little because the setter returns early when the value has
        // not changed.
        this.Scale = fScale;
    }

    public float Scale
    {
        get
        {
            return scale;
        }
        set 
        {
            // Exact float comparison: any change in fScale, however small, triggers a full
            // rescale.
            if (value == scale)
            {
                return;
            }
            scale = value;

            ScaleParticleSystem(value);
            ScaleLightRange(value);
        }
    }

    /// <summary>
    /// 缩放粒子系统参数
    /// </summary>
    /// <param name="value">缩放系数</param>
    private void ScaleParticleSystem(float value)
    {
        foreach (var item in pslist)
        {
            var particle = item.Key;
            var data = item.Value;

            // Values come from the stored bases. With a startSize of 2, scale 0.5 gives 1, and a
            // later scale of 2 gives 4, not 2.
            particle.startSize = data.startSize * value;
            particle.startSpeed = data.startSpeed * value;

            if (particle.shape.enabled == true)
            {
                // Module structs write through to their system, so setting fields on this copy
                // changes the particle system.
                var shape = particle.shape;

                shape.radius = data.radius * value;
                shape.box = new Vector3(data.boxX * value, data.boxY * value, data.boxZ * value);
            }
            if (particle.velocityOverLifetime.enabled == true)
            {
                var velocity = particle.velocityOverLifetime;
                // Each axis becomes a two-constant range. For example, min 1 and max 3 at scale 2
                // give 2 to 6.
                velocity.x = new ParticleSystem.MinMaxCurve(data.minVelocity.x * value, data.maxVelocity.x * value);
                velocity.y = new ParticleSystem.MinMaxCurve(data.minVelocity.y * value, data.maxVelocity.y * value);
                velocity.z = new ParticleSystem.MinMaxCurve(data.minVelocity.z * value, data.maxVelocity.z * value);
            }
            if (particle.limitVelocityOverLifetime.enabled == true)
            {
                var velocity = particle.limitVelocityOverLifetime;
                velocity.limit = new ParticleSystem.MinMaxCurve(data.minLimitSpeed * value, data.maxLimitSpeed * value);
            }
            if (particle.forceOverLifetime.enabled == true)
            {
                var force = particle.forceOverLifetime;
                force.x = new ParticleSystem.MinMaxCurve(data.minForce.x * value, data.maxForce.x * value);
                force.y = new ParticleSystem.MinMaxCurve(data.minForce.y * value, data.maxForce.y * value);
                force.z = new ParticleSystem.MinMaxCurve(data.minForce.z * value, data.maxForce.z * value);
            }
        }
    }

    /// <summary>
    /// 缩放灯光的Range
    /// </summary>
    /// <param name="value"></param>
    private void ScaleLightRange(float value)
    {
        foreach (var item in lightlist)
        {
            var light = item.Key;
            var range = item.Value;
            // A range of 10 at scale 1.5 becomes 15, always measured from the range recorded at
            // Start.
            light.range = range * value;
        }
    }
}
