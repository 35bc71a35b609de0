// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo (engine not available here): the played state and its time, no clips.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal int m_FullPath;
        internal float m_NormalizedTime;
        internal float m_Length;

        public int shortNameHash
        {
            get { return m_Name; }
        }

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        /// <summary>Time in the state in state lengths: the integer part counts finished loops.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public float length
        {
            get { return m_Length; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_Name || hash == m_FullPath;
        }
    }

    /// <summary>
    /// Keeps the state last played on each layer and how long it has run. There are no clips, so every
    /// state lasts StateLength seconds; time runs with Time.time times speed while the animator is
    /// enabled on an active object.
    /// </summary>
    public class Animator : Behaviour
    {
        private const float StateLength = 1f;
        private const int LayerCount = 4;

        private readonly string[] m_State = new string[LayerCount];
        private readonly float[] m_Seconds = new float[LayerCount];
        private float m_LastSample;
        private float m_Speed = 1f;

        /// <summary>
        /// Hides Behaviour.enabled so that the time up to the switch is counted (built-in components get
        /// no OnEnable/OnDisable here). An object made inactive between two reads is not noticed.
        /// </summary>
        public new bool enabled
        {
            get { return base.enabled; }
            set
            {
                Sample();
                base.enabled = value;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Sample();
                m_Speed = value;
            }
        }

        public static int StringToHash(string name)
        {
            // CRC-32 of the UTF-8 bytes, as Unity hashes state names.
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// Makes stateName the layer's current state (layer -1 means layer 0). normalizedTime sets where it
        /// starts; left at its default, a state already playing goes on and a new one starts at 0.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Sample();
            int l = layer < 0 ? 0 : layer;
            if (l >= LayerCount)
            {
                Debug.LogWarning("Animator.Play: no layer " + layer);
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_State[l] != stateName)
                {
                    m_Seconds[l] = 0f;
                }
            }
            else
            {
                m_Seconds[l] = normalizedTime * StateLength;
            }
            m_State[l] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sample();
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex < 0 || layerIndex >= LayerCount || m_State[layerIndex] == null)
            {
                return info;
            }
            info.m_Name = StringToHash(m_State[layerIndex]);
            info.m_FullPath = StringToHash((layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex) + "." + m_State[layerIndex]);
            info.m_Length = StateLength;
            info.m_NormalizedTime = m_Seconds[layerIndex] / StateLength;
            return info;
        }

        // Adds the time since the last sample to every playing state, if the animator is running.
        private void Sample()
        {
            float now = Time.time;
            float step = isActiveAndEnabled ? (now - m_LastSample) * m_Speed : 0f;
            m_LastSample = now;
            if (step <= 0f)
            {
                return;
            }
            for (int i = 0; i < LayerCount; i++)
            {
                if (m_State[i] != null)
                {
                    m_Seconds[i] += step;
                }
            }
        }
    }
}
