/*
 * Plays clips from _clips, indexed by AUDIOCLIP, as one-shots on the shared default source or on a
 * source the caller passes. Background music is switched by enabling or disabling its AudioSource.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
    public AudioClip[] _clips;   // by AUDIOCLIP
    public AudioSource _defaultSource;
    public AudioSource _bgmSource;

    // plays the clip; its length
    public float PlayOneShotDefaultSource(AUDIOMIXERGROUP group, AUDIOCLIP clip) {
        _defaultSource.PlayOneShot(_clips[clip.ToInt()]);
        // Returns the clip's length in seconds so callers can wait for it to end. One-shots on the
        // same source overlap rather than cut each other off.
        return _clips[clip.ToInt()].length;
    }

    public void PlayOneshot(AUDIOMIXERGROUP group, AudioSource source, AUDIOCLIP clip) {
        source.PlayOneShot(_clips[clip.ToInt()]);
    }

    public void SwitchBgm(bool isOn) {
        _bgmSource.enabled = isOn;
    }
}
