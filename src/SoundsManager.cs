/*
 * Plays sound effects and music through a growing pool of AudioSource child objects. Static
 * methods reach the GameSingleton instance, which is created on first use. Four lists run in
 * parallel, so index i describes the same source in each, and AddAudioSource alone appends to
 * them. Play calls pick a source and set a target volume. Update then eases each source toward
 * that target multiplied by the matching GameSettings volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : GameSingleton<SoundsManager>
{
    List<AudioSource> audioSources = new List<AudioSource>();

    /// <summary>
    /// Target volumes before the settings multiplier; Update moves toward them gradually.
    /// </summary>
    List<float> volumes = new List<float>();
    List<AudioType> audioTypes = new List<AudioType>();
    // Kept here, not as the GameObject's tag, which takes only the tags the project defines.
    List<string> tags = new List<string>();


    void Update()
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            // At 60 fps, t is 0.0167 / 0.2 ≈ 0.083, closing about a twelfth of the gap each frame;
            // Mathf.Lerp clamps t, so a frame longer than 0.2 s jumps straight to the target.
            audioSources[i].volume = Mathf.Lerp(audioSources[i].volume, volumes[i] * (audioTypes[i] == AudioType.SoundFX ? GameSettings.MainSettings.soundsVolume : GameSettings.MainSettings.musicVolume), Time.deltaTime / 0.2f);
        }
    }

    #region Audio
    void _PlayAudio(string audio, bool loop, string tag, float volume = 1, AudioType type = AudioType.SoundFX, bool restartIfNeeded = true)
    {
        // A missing clip logs an error and plays nothing.
        AudioClip sound = Resources.Load<AudioClip>("Sounds/" + audio);

        if (sound != null)
        {
            _PlayAudio(sound, loop, tag, volume, type, restartIfNeeded);
        }
        else
        {
            Debug.LogError("The audio \"" + audio + "\" do not exist in \"Resources\\Sounds\".");
        }
    }

    void _PlayAudio(AudioClip audio, bool loop, string tag, float volume = 1, AudioType audioType = AudioType.SoundFX, bool restartIfNeeded = true)
    {
        int index = -1;

        if (audioSources.Count == 0)
        {
            AddAudioSource();
            index = 0;
        }
        else
        {
            // A source with a matching tag is reused even while playing, so a tagged channel
            // replaces its own sound; an empty tag never matches. The method returns early when
            // that source already plays the same clip and restartIfNeeded is false.
            for (int i = 0; i < audioSources.Count; i++)
            {
                if (tag != string.Empty && tags[i] == tag)
                {
                    if (audioSources[i].clip == audio && audioSources[i].isPlaying && !restartIfNeeded)
                        return;

                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                // Otherwise the first idle source is taken, whatever its old tag was.
                for (int i = 0; i < audioSources.Count; i++)
                {
                    if (!audioSources[i].isPlaying)
                    {
                        index = i;
                        break;
                    }
                }
            }

            // The pool grows only when every source is busy.
            if (index == -1)
            {
                AddAudioSource();
                index = audioSources.Count - 1;
            }
        }

        // Stopping first makes a reused source restart from the beginning; the volume set below is
        // only a target that Update eases toward.
        audioSources[index].Stop();
        tags[index] = tag;
        audioSources[index].clip = audio;
        audioSources[index].loop = loop;
        audioSources[index].Play();
        volumes[index] = volume;
        audioTypes[index] = audioType;
    }

    void _StopSound(string clipName)
    {
        foreach (AudioSource audioSource in audioSources)
        {
            // Stops every source playing a clip with this name.
            if (audioSource.clip.name == clipName)
            {
                audioSource.Stop();
            }
        }
    }

    void _SetVolumeByTag(string tag, float volume)
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (tags[i] == tag)
            {
                volumes[i] = volume;
            }
        }
    }

    void _SetVolumeByName(string clipName, float volume)
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (audioSources[i].clip.name == clipName)
            {
                volumes[i] = volume;
                // Only the first source with this clip name gets the new target.
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Creates a child named "Audio Source N", with N counting from 1, and appends defaults to the
    /// other three lists so the indices stay aligned.
    /// </summary>
    AudioSource AddAudioSource()
    {
        GameObject gameObject = new GameObject();
        gameObject.name = "Audio Source " + (audioSources.Count + 1).ToString();
        gameObject.transform.parent = transform;
        DontDestroyOnLoad(gameObject);
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSources.Add(audioSource);
        volumes.Add(1);
        audioTypes.Add(AudioType.SoundFX);
        tags.Add(string.Empty);

        return audioSource;
    }


    #region Statics
    /// <summary>
    /// Play an audio and set it's volume
    /// </summary>
    /// <param name="audio">
    /// The audio without file extensions and it should be 
    /// in the Resources/Sounds folder
    /// </param>
    /// <param name="loop"></param>
    /// <param name="tag">Use string.empty for disable tag</param>
    /// <param name="volume"></param>
    /// <param name="type"></param>
    /// <param name="restartIfNeeded">Restart the sound if tag already in use</param>
    public static void PlayAudio(string audio, bool loop, string tag, float volume = 1, AudioType type = AudioType.SoundFX, bool restartIfNeeded = true)
    {
        instance._PlayAudio(audio, loop, tag, volume, type, restartIfNeeded);
    }

    /// <summary>
    /// Play an audio and set it's volume
    /// </summary>
    /// <param name="audio">
    /// The audio clip
    /// </param>
    /// <param name="loop"></param>
    /// <param name="tag">Use string.empty for disable tag</param>
    /// <param name="volume"></param>
    /// <param name="type"></param>
    /// <param name="restartIfNeeded">Restart the sound if tag already in use</param>
    public static void PlayAudio(AudioClip audio, bool loop, string tag, float volume = 1, AudioType type = AudioType.SoundFX, bool restartIfNeeded = true)
    {
        instance._PlayAudio(audio, loop, tag, volume, type, restartIfNeeded);
    }

    public static void StopAudioByName(string clipName)
    {
        instance._StopSound(clipName);
    }

    public static void SetVolumeByName(string clipName, float volume)
    {
        instance._SetVolumeByName(clipName, volume);
    }
    #endregion

    /// <summary>
    /// Selects which volume Update applies: soundsVolume for SoundFX, musicVolume for Music.
    /// </summary>
    public enum AudioType
    {
        SoundFX,
        Music
    }
}
