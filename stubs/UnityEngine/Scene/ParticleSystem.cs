// Stand-in for Unity's UnityEngine.ParticleSystem, its modules, MinMaxCurve and ParticleSystemShapeType (engine not available here): settings and play state, no particles.
namespace UnityEngine
{
    /// <summary>
    /// Keeps each module's settings as fields on the system itself, reached through module structs
    /// that every property read builds anew around this system, and models playback as a flag plus
    /// the Time.time of the last Play, with no particles ever made.
    /// </summary>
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

    /// <summary>
    /// A particle system's settings and whether it plays. A system that does not loop stops playing
    /// once its duration and its particles' lifetime have passed (Time.time).
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing;
        private float m_StartedAt;      // Time.time of the last Play

        // Main module
        private bool m_Loop = true;
        private float m_Duration = 5f;
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);

        // Shape module
        private bool m_ShapeEnabled = true;
        private float m_Radius = 1f;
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

        // The old (pre-5.5) properties of the main module.
        public float startSize { get; set; } = 1f;

        public float startSpeed { get; set; } = 5f;

        public bool isPlaying
        {
            get { return m_Playing && !RunOut(); }
        }

        /// <summary>Plays this system and its children; one already playing goes on.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (!ps.isPlaying)
                {
                    ps.m_Playing = true;
                    ps.m_StartedAt = Time.time;
                }
            }
        }

        /// <summary>Stops this system and its children.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.m_Playing = false;
            }
        }

        private bool RunOut()
        {
            return !m_Loop && Time.time - m_StartedAt >= m_Duration + m_StartLifetime.constantMax;
        }

        /// <summary>Constants only: one constant is kept as constantMax, as in Unity.</summary>
        public struct MinMaxCurve
        {
            private float m_ConstantMin;
            private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_ConstantMin = min;
                m_ConstantMax = max;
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

            public float radius
            {
                get { return m_ParticleSystem.m_Radius; }
                set { m_ParticleSystem.m_Radius = value; }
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
