// Stand-in for Unity's UnityEngine.AudioSource (engine not available here): play state and position only, no sound.
namespace UnityEngine
{
    /// <summary>
    /// Keeps what would play and where it is. The position runs with Time.time; a source that does not
    /// loop stops playing once it passes its clip's length (a clip without a known length plays until
    /// stopped). A paused source is not playing.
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
        private float m_OneShotsEnd;    // Time.time when the last PlayOneShot ends

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        private float m_Volume = 1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get
            {
                if (m_State == State.Playing && !RunOut())
                {
                    return true;
                }
                return Time.time < m_OneShotsEnd;
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                if (m_State == State.Stopped)
                {
                    return 0f;
                }
                float played = Played();
                float length = ClipLength();
                if (length <= 0f)
                {
                    return played;
                }
                if (loop)
                {
                    return played % length;
                }
                return Mathf.Min(played, length);
            }
            set
            {
                m_PlayedBefore = Mathf.Max(0f, value);
                m_ResumedAt = Time.time;
            }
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
            m_PlayedBefore = 0f;
            m_OneShotsEnd = 0f;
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

        /// <summary>Plays clip once beside the source's own clip; the source counts as playing meanwhile.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            m_OneShotsEnd = Mathf.Max(m_OneShotsEnd, Time.time + clip.length);
        }

        private float Played()
        {
            if (m_State != State.Playing)
            {
                return m_PlayedBefore;
            }
            return m_PlayedBefore + Mathf.Max(0f, Time.time - m_ResumedAt);
        }

        private float ClipLength()
        {
            return clip != null ? clip.length : 0f;
        }

        private bool RunOut()
        {
            float length = ClipLength();
            return !loop && length > 0f && Played() >= length;
        }
    }
}
