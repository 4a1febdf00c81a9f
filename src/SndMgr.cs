using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and the background music through two AudioSources on App's object. Clips
/// are loaded once from Resources/Sounds/ by name and kept.
/// </summary>
public class SndMgr
{
    private const string SoundPath = "Sounds/";

    private AudioSource sndSource;
    private AudioSource bkMusicSource;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public SndMgr(GameObject owner)
    {
        sndSource = owner.AddComponent<AudioSource>();
        bkMusicSource = owner.AddComponent<AudioSource>();
        bkMusicSource.loop = true;
    }

    private AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load(SoundPath + name, typeof(AudioClip)) as AudioClip;
            clips[name] = clip;
        }
        return clip;
    }

    /// <summary>
    /// Every caller passes false as the last argument.
    /// </summary>
    public void Play(string name, bool loop = false, float volume = 1f, bool unused = false)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
        {
            Logger.LogError("sound not found: " + name);
            return;
        }
        sndSource.clip = clip;
        sndSource.loop = loop;
        sndSource.volume = volume;
        sndSource.Play();
    }

    public void PlayBkMusic(string name)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
        {
            Logger.LogError("music not found: " + name);
            return;
        }
        bkMusicSource.clip = clip;
        bkMusicSource.Play();
    }

    public void StopBkMusic()
    {
        bkMusicSource.Stop();
    }
}
