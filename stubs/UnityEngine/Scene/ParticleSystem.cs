// Stand-in for Unity's UnityEngine.ParticleSystem, its modules, MinMaxCurve and shape/curve enums (engine not available here): settings and play state, no particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        SphereShell = 1,
        Hemisphere = 2,
        HemisphereShell = 3,
        Cone = 4,
        Box = 5,
        Mesh = 6,
        ConeShell = 7,
        ConeVolume = 8,
        ConeVolumeShell = 9,
        Circle = 10,
        CircleEdge = 11,
        SingleSidedEdge = 12,
        MeshRenderer = 13,
        SkinnedMeshRenderer = 14,
        BoxShell = 15,
        BoxEdge = 16,
        Donut = 17,
        Rectangle = 18,
        Sprite = 19,
        SpriteRenderer = 20,
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    /// <summary>
    /// A particle system's settings and whether it plays. A system that does not loop stops playing
    /// once its duration and its particles' lifetime have passed (Time.time).
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private enum State
        {
            Stopped,
            Playing,
            Paused,
        }

        private State m_State = State.Stopped;
        private float m_PlayedBefore;   // seconds played before the last resume
        private float m_ResumedAt;      // Time.time of the last Play or resume

        // Main module
        private bool m_Loop = true;
        private float m_Duration = 5f;
        private bool m_PlayOnAwake = true;
        private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        private MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);

        // Shape module
        private bool m_ShapeEnabled = true;
        private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        private float m_Radius = 1f;
        private float m_Angle = 25f;
        private Vector3 m_Box = new Vector3(1f, 1f, 1f);

        // Velocity over lifetime module
        private bool m_VelocityEnabled;
        private MinMaxCurve m_VelocityX;
        private MinMaxCurve m_VelocityY;
        private MinMaxCurve m_VelocityZ;

        // Limit velocity over lifetime module
        private bool m_LimitEnabled;
        private MinMaxCurve m_Limit = new MinMaxCurve(1f);

        // Force over lifetime module
        private bool m_ForceEnabled;
        private MinMaxCurve m_ForceX;
        private MinMaxCurve m_ForceY;
        private MinMaxCurve m_ForceZ;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public VelocityOverLifetimeModule velocityOverLifetime
        {
            get { return new VelocityOverLifetimeModule(this); }
        }

        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime
        {
            get { return new LimitVelocityOverLifetimeModule(this); }
        }

        public ForceOverLifetimeModule forceOverLifetime
        {
            get { return new ForceOverLifetimeModule(this); }
        }

        // The old (pre-5.5) properties: the main module's constants.
        public float startSize
        {
            get { return m_StartSize.constant; }
            set { m_StartSize = new MinMaxCurve(value); }
        }

        public float startSpeed
        {
            get { return m_StartSpeed.constant; }
            set { m_StartSpeed = new MinMaxCurve(value); }
        }

        public float startLifetime
        {
            get { return m_StartLifetime.constant; }
            set { m_StartLifetime = new MinMaxCurve(value); }
        }

        public bool isPlaying
        {
            get { return m_State == State.Playing && !RunOut(); }
        }

        public bool isPaused
        {
            get { return m_State == State.Paused; }
        }

        public bool isStopped
        {
            get { return m_State == State.Stopped || (m_State == State.Playing && RunOut()); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.PlaySelf();
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_State = State.Stopped;
                ps.m_PlayedBefore = 0f;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_State == State.Playing)
                {
                    ps.m_PlayedBefore = ps.Played();
                    ps.m_State = State.Paused;
                }
            }
        }

        /// <summary>Removes the live particles; there are none here, so nothing changes.</summary>
        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
        }

        private void PlaySelf()
        {
            if (m_State == State.Paused)
            {
                m_ResumedAt = Time.time;
                m_State = State.Playing;
                return;
            }
            if (m_State == State.Playing && !RunOut())
            {
                return;
            }
            m_PlayedBefore = 0f;
            m_ResumedAt = Time.time;
            m_State = State.Playing;
        }

        private float Played()
        {
            if (m_State != State.Playing)
            {
                return m_PlayedBefore;
            }
            return m_PlayedBefore + Mathf.Max(0f, Time.time - m_ResumedAt);
        }

        private bool RunOut()
        {
            return !m_Loop && Played() >= m_Duration + m_StartLifetime.constantMax;
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new ParticleSystem[] { this };
            }
            List<ParticleSystem> list = new List<ParticleSystem> { this };
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (!ReferenceEquals(ps, this))
                {
                    list.Add(ps);
                }
            }
            return list;
        }

        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_Mode;
            private float m_ConstantMin;
            private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_Mode = ParticleSystemCurveMode.TwoConstants;
                m_ConstantMin = min;
                m_ConstantMax = max;
            }

            public ParticleSystemCurveMode mode
            {
                get { return m_Mode; }
                set { m_Mode = value; }
            }

            /// <summary>The single constant; the same value as constantMax, as in Unity.</summary>
            public float constant
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public float constantMin
            {
                get { return m_ConstantMin; }
                set { m_ConstantMin = value; }
            }

            public float constantMax
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // The module structs hold their system and read and write it directly, so a changed local copy
        // changes the system, as in Unity.

        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool loop
            {
                get { return m_ParticleSystem.m_Loop; }
                set { m_ParticleSystem.m_Loop = value; }
            }

            public float duration
            {
                get { return m_ParticleSystem.m_Duration; }
                set { m_ParticleSystem.m_Duration = value; }
            }

            public bool playOnAwake
            {
                get { return m_ParticleSystem.m_PlayOnAwake; }
                set { m_ParticleSystem.m_PlayOnAwake = value; }
            }

            public MinMaxCurve startSize
            {
                get { return m_ParticleSystem.m_StartSize; }
                set { m_ParticleSystem.m_StartSize = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_ParticleSystem.m_StartSpeed; }
                set { m_ParticleSystem.m_StartSpeed = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_ParticleSystem.m_StartLifetime; }
                set { m_ParticleSystem.m_StartLifetime = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal ShapeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool enabled
            {
                get { return m_ParticleSystem.m_ShapeEnabled; }
                set { m_ParticleSystem.m_ShapeEnabled = value; }
            }

            public ParticleSystemShapeType shapeType
            {
                get { return m_ParticleSystem.m_ShapeType; }
                set { m_ParticleSystem.m_ShapeType = value; }
            }

            public float radius
            {
                get { return m_ParticleSystem.m_Radius; }
                set { m_ParticleSystem.m_Radius = value; }
            }

            public float angle
            {
                get { return m_ParticleSystem.m_Angle; }
                set { m_ParticleSystem.m_Angle = value; }
            }

            public Vector3 box
            {
                get { return m_ParticleSystem.m_Box; }
                set { m_ParticleSystem.m_Box = value; }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal VelocityOverLifetimeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool enabled
            {
                get { return m_ParticleSystem.m_VelocityEnabled; }
                set { m_ParticleSystem.m_VelocityEnabled = value; }
            }

            public MinMaxCurve x
            {
                get { return m_ParticleSystem.m_VelocityX; }
                set { m_ParticleSystem.m_VelocityX = value; }
            }

            public MinMaxCurve y
            {
                get { return m_ParticleSystem.m_VelocityY; }
                set { m_ParticleSystem.m_VelocityY = value; }
            }

            public MinMaxCurve z
            {
                get { return m_ParticleSystem.m_VelocityZ; }
                set { m_ParticleSystem.m_VelocityZ = value; }
            }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal LimitVelocityOverLifetimeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool enabled
            {
                get { return m_ParticleSystem.m_LimitEnabled; }
                set { m_ParticleSystem.m_LimitEnabled = value; }
            }

            public MinMaxCurve limit
            {
                get { return m_ParticleSystem.m_Limit; }
                set { m_ParticleSystem.m_Limit = value; }
            }
        }

        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal ForceOverLifetimeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool enabled
            {
                get { return m_ParticleSystem.m_ForceEnabled; }
                set { m_ParticleSystem.m_ForceEnabled = value; }
            }

            public MinMaxCurve x
            {
                get { return m_ParticleSystem.m_ForceX; }
                set { m_ParticleSystem.m_ForceX = value; }
            }

            public MinMaxCurve y
            {
                get { return m_ParticleSystem.m_ForceY; }
                set { m_ParticleSystem.m_ForceY = value; }
            }

            public MinMaxCurve z
            {
                get { return m_ParticleSystem.m_ForceZ; }
                set { m_ParticleSystem.m_ForceZ = value; }
            }
        }
    }
}
