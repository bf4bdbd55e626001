/*
 * Each enabling instance becomes the static Instance and caches its AudioSource. The static Play
 * then finds clips in Instance.Clips by name and plays them with the delay, doing nothing while
 * the shared flag set by MuteSFX is on.
 */
using UnityEngine;

/// <summary>
/// Plays its clips by name through the AudioSource beside it, unless muted.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip[] Clips;

    private static bool muted;
    private AudioSource source;

    private void OnEnable()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public static void MuteSFX(bool mute)
    {
        muted = mute;
    }

    public static void Play(string name, float delay = 0f)
    {
        if (muted) return;

        foreach (AudioClip clip in Instance.Clips)
        {
            if (clip.name == name)
            {
                Instance.source.clip = clip;
                Instance.source.PlayDelayed(delay);
            }
        }
    }
}
