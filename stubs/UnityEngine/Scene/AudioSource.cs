// Stand-in for Unity's UnityEngine.AudioSource (engine not available here): play state only, no sound.
namespace UnityEngine
{
    /// <summary>
    /// Keeps what would play. The position runs with Time.time; a source that does not loop stops
    /// playing once it passes its clip's length (a clip without a length plays until stopped). A
    /// paused source is not playing.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private enum State
        {
            Stopped,
            Playing,
            Paused,
        }

        private State m_State = State.Stopped;
        private float m_PlayedBefore;   // seconds played before the last resume
        private float m_ResumedAt;      // Time.time of the last Play or UnPause

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return m_State == State.Playing && (loop || clip == null || clip.length <= 0f || Played() < clip.length); }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_PlayedBefore = 0f;
            m_ResumedAt = Time.time;
            m_State = State.Playing;
        }

        public void Stop()
        {
            m_State = State.Stopped;
        }

        public void Pause()
        {
            if (m_State == State.Playing)
            {
                m_PlayedBefore = Played();
                m_State = State.Paused;
            }
        }

        public void UnPause()
        {
            if (m_State == State.Paused)
            {
                m_ResumedAt = Time.time;
                m_State = State.Playing;
            }
        }

        private float Played()
        {
            return m_PlayedBefore + Mathf.Max(0f, Time.time - m_ResumedAt);
        }
    }
}
