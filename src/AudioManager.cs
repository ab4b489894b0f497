using UnityEngine;

/// <summary>
/// plays the game sounds on its AudioSource
/// </summary>
public class AudioManager : MonoBehaviour
{
    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip unless that clip is already playing, so repeated calls keep one sound going.
    /// </summary>
    public void continousPlaying(AudioClip clip)
    {
        if (source.clip == clip && source.isPlaying)
        {
            return;
        }
        source.clip = clip;
        source.Play();
    }
}
