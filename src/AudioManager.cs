using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music and sounds by name. With no AudioManager in the scene nothing plays.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    [SerializeField] private List<AudioClip> clips;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource soundSource;

    private static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();
            }
            return _instance;
        }
    }

    private static AudioClip GetClip(string name)
    {
        if (Instance == null)
        {
            return null;
        }
        AudioClip clip = Instance.clips.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("No sound named " + name);
        }
        return clip;
    }

    public static void PlayMusic(string name, float volume)
    {
        AudioClip clip = GetClip(name);
        if (clip != null)
        {
            Instance.musicSource.clip = clip;
            Instance.musicSource.volume = volume;
            Instance.musicSource.loop = true;
            Instance.musicSource.Play();
        }
    }

    public static void PlaySound(string name)
    {
        PlaySound(name, 1f);
    }

    public static void PlaySound(string name, float volume)
    {
        AudioClip clip = GetClip(name);
        if (clip != null)
        {
            Instance.soundSource.PlayOneShot(clip, volume);
        }
    }

    /// <summary>
    /// A looped sound at that transform for length seconds.
    /// </summary>
    public static void PlaySound(string name, Transform at, float length, float volume, float minDistance, float maxDistance)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
        {
            return;
        }
        AudioSource source = new GameObject(name).AddComponent<AudioSource>();
        source.transform.SetParent(at, false);
        source.clip = clip;
        source.volume = volume;
        source.loop = true;
        source.minDistance = minDistance;
        source.maxDistance = maxDistance;
        source.Play();
        Destroy(source.gameObject, length);
    }

    public static void Pause()
    {
        AudioListener.pause = true;
    }

    public static void Unpause()
    {
        AudioListener.pause = false;
    }
}
