using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips loaded from Resources by path: one-shots, and unique sounds that have one source each.
/// </summary>
public class SoundManager : MonoBehaviour {
    private AudioSource _oneShotSource;
    private Dictionary<string, AudioSource> _uniqueSources = new Dictionary<string, AudioSource>();

    public void PlaySound(string path) {
        PlaySound(path, 1f);
    }

    public void PlaySound(string path, float volume) {
        if (_oneShotSource == null) {
            _oneShotSource = gameObject.AddComponent<AudioSource>();
        }
        _oneShotSource.PlayOneShot(Resources.Load<AudioClip>(path), volume);
    }

    /// <summary>
    /// Not restarted while the same path is still playing.
    /// </summary>
    public void PlayUniqueSound(string path, float volume, bool loop) {
        AudioSource source;
        if (!_uniqueSources.TryGetValue(path, out source)) {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            _uniqueSources[path] = source;
        }
        if (!source.isPlaying) {
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }
    }

    public void StopSound(string path) {
        AudioSource source;
        if (_uniqueSources.TryGetValue(path, out source)) {
            source.Stop();
        }
    }
}
