/*
 * Plays one background clip on backsoundSource and named effect clips, each name getting its own
 * AudioSource added to this object and reused on later plays. Clips come from Resources by name,
 * and a missing clip only logs a warning. Effects marked for removal are destroyed by Update once
 * they finish. pausedEffects exists because a paused AudioSource reports isPlaying as false, and
 * Update must not mistake a paused effect for a finished one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background sound on backsoundSource; effect sounds by name, each on its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource backsoundSource;

    private readonly Dictionary<string, AudioSource> effectSources = new Dictionary<string, AudioSource>();
    // Effects whose source goes away once they have played.
    private readonly HashSet<string> removeWhenDone = new HashSet<string>();
    /// <summary>
    /// Names paused through PauseEffectSound. Stop, resume, replay and destroy all clear the entry,
    /// so Update spares a source only while it is really paused.
    /// </summary>
    private readonly HashSet<string> pausedEffects = new HashSet<string>();

    private void Awake()
    {
        // Adds a source when the inspector left none, so PlayBacksound always has one to use.
        if (backsoundSource == null)
        {
            backsoundSource = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Loads a clip from Resources; null (and a warning) when there is none.
    /// </summary>
    public AudioClip LoadAudioClip(string audioName)
    {
        AudioClip clip = Resources.Load<AudioClip>(audioName);
        if (clip == null)
        {
            Debug.LogWarning("SoundManager: audio clip not found: " + audioName);
        }
        return clip;
    }

    public void PlayBacksound(string audioName, bool isLoop)
    {
        AudioClip clip = LoadAudioClip(audioName);
        if (clip == null)
        {
            return;
        }
        backsoundSource.Stop();
        backsoundSource.clip = clip;
        backsoundSource.loop = isLoop;
        backsoundSource.Play();
    }

    /// <summary>
    /// Plays the clip of that name; playingCountRemove drops its source once it has played.
    /// </summary>
    public void PlayEffectsound(string name, bool playingCountRemove)
    {
        AudioClip clip = LoadAudioClip(name);
        if (clip == null)
        {
            return;
        }
        PlayEffectsoundByClip(name, clip, playingCountRemove);
    }

    public void PlayEffectsoundByClip(string name, AudioClip clip, bool playingCountRemove)
    {
        AudioSource source;
        // A source destroyed elsewhere compares equal to null in Unity, so a new one is added
        // under the same name.
        if (!effectSources.TryGetValue(name, out source) || source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            effectSources[name] = source;
        }
        // The removal flag is set again on every call, so the latest call decides whether the
        // source outlives its clip.
        if (playingCountRemove)
        {
            removeWhenDone.Add(name);
        }
        else
        {
            removeWhenDone.Remove(name);
        }
        pausedEffects.Remove(name);
        source.clip = clip;
        // Forced off so the effect can end, which is what lets Update remove sources marked for
        // removal.
        source.loop = false;
        source.Play();
    }

    /// <summary>
    /// Plays the named effect again from the start, loading it first when it has no source yet.
    /// </summary>
    public void Play(string name)
    {
        AudioSource source;
        if (effectSources.TryGetValue(name, out source) && source != null)
        {
            pausedEffects.Remove(name);
            source.Play();
            return;
        }
        // With no live source, this loads the clip by name and keeps its source after it has
        // played.
        PlayEffectsound(name, false);
    }

    public void StopEffectSound(string name)
    {
        AudioSource source;
        if (effectSources.TryGetValue(name, out source) && source != null)
        {
            pausedEffects.Remove(name);
            source.Stop();
        }
    }

    public void PauseEffectSound(string name)
    {
        AudioSource source;
        if (effectSources.TryGetValue(name, out source) && source != null)
        {
            pausedEffects.Add(name);
            source.Pause();
        }
    }

    public void RemuseEffectSound(string name)
    {
        AudioSource source;
        if (effectSources.TryGetValue(name, out source) && source != null)
        {
            pausedEffects.Remove(name);
            source.UnPause();
        }
    }

    public void DestroyEffectSound(string name)
    {
        AudioSource source;
        if (effectSources.TryGetValue(name, out source))
        {
            // The name leaves every collection, so no stale entry outlives its source; only the
            // AudioSource component is destroyed, not the GameObject.
            effectSources.Remove(name);
            removeWhenDone.Remove(name);
            pausedEffects.Remove(name);
            if (source != null)
            {
                Destroy(source);
            }
        }
    }

    private void Update()
    {
        // A finished (not paused) effect marked for removal loses its source.
        List<string> done = null;
        foreach (string name in removeWhenDone)
        {
            AudioSource source;
            if (effectSources.TryGetValue(name, out source) && source != null && !source.isPlaying && !pausedEffects.Contains(name))
            {
                if (done == null)
                {
                    done = new List<string>();
                }
                done.Add(name);
            }
        }
        // Removal waits until the loop is done, because DestroyEffectSound removes from
        // removeWhenDone, and changing a HashSet during its foreach throws.
        if (done != null)
        {
            foreach (string name in done)
            {
                DestroyEffectSound(name);
            }
        }
    }
}
