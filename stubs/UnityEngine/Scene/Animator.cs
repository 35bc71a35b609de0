// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo (engine not available here): the played state and its time, no clips.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;

        public int shortNameHash
        {
            get { return m_Name; }
        }

        /// <summary>Time in the state in state lengths: the integer part counts finished loops.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }

    /// <summary>
    /// Keeps the state last played on the base layer and how long it has run. There are no clips, so
    /// every state lasts one second; time runs with Time.time while the animator is enabled on an
    /// active object (as seen when the state is played or read).
    /// </summary>
    public class Animator : Behaviour
    {
        private string m_State;
        private float m_Seconds;
        private float m_LastSample;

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

        /// <summary>Makes stateName the current state: a state already playing goes on, a new one starts at 0.</summary>
        public void Play(string stateName)
        {
            Sample();
            if (m_State != stateName)
            {
                m_Seconds = 0f;
            }
            m_State = stateName;
        }

        /// <summary>Only the base layer (0) has a state here.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sample();
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex == 0 && m_State != null)
            {
                info.m_Name = StringToHash(m_State);
                info.m_NormalizedTime = m_Seconds;
            }
            return info;
        }

        // Adds the time since the last sample to the playing state, if the animator is running.
        private void Sample()
        {
            float now = Time.time;
            if (m_State != null && isActiveAndEnabled)
            {
                m_Seconds += now - m_LastSample;
            }
            m_LastSample = now;
        }
    }
}
