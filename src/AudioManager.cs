/*
 * Plays sound effects, dialogue and music through three AudioSources that this singleton adds to
 * its own GameObject, loading each clip by name through AssetManager's cache. Init must run before
 * any play, volume or mute call, because the sources are created there and Clear sets them back to
 * null. Effects share one source, so pitch is set on that source right before each PlayOneShot.
 * The delayed variants start coroutines on this object that apply the pitch and play once the wait
 * ends.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : USingleton<AudioManager>
{

    /// <summary>
    /// Random pitch is drawn between 0.95 and 1.05 by the float Random.Range, and the low and high
    /// variants use those two ends directly.
    /// </summary>
    private const float LOW_PITCH_RANGE = 0.95f;
    private const float HIGH_PITCH_RANGE = 1.05f;
    private const float DEFAULT_PITCH_RANGE = 1f;

    private AudioSource m_SoundSource;
    private AudioSource m_DialogueSource;
    private AudioSource m_MusicSource;

    public string CurrentGameMusic;

    protected AudioManager() { }

    public float GetEffectVolume {
        get { return m_SoundSource.volume; }
    }

    public float GetMusicVolume {
        get { return m_MusicSource.volume; }
    }

    public bool isEffectsMuted
    {
        get { return m_SoundSource.mute; }
    }

    public bool isMusicMuted
    {
        get { return m_MusicSource.mute; }
    }

    public bool isMusicPlaying
    {
        get { return m_MusicSource.isPlaying; }
    }

    public string currentMusicClip
    {
        // Reads the clip set by PlayMusic, so a clip must have been assigned first.
        get { return m_MusicSource.clip.name; }
    }

    public override void Init()
    {
        base.Init();
        SetupAudioSource(m_SoundSource = gameObject.AddComponent<AudioSource>());
        SetupAudioSource(m_DialogueSource = gameObject.AddComponent<AudioSource>());
        SetupAudioSource(m_MusicSource = gameObject.AddComponent<AudioSource>());
    }

    private void SetupAudioSource (AudioSource _audioSource)
    {
        _audioSource.playOnAwake = false;
        _audioSource.loop = false;
    }

    public void PlaySoundRandomPitch(string clip, float delay = 0)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);
        float pitch = Random.Range(LOW_PITCH_RANGE, HIGH_PITCH_RANGE);

        if (delay > 0)
        {
            StartCoroutine(PlaySoundDelayed(audioClip, delay, pitch));
        }
        else
        {
            // Pitch lives on the shared source, so each call overwrites the pitch left by the
            // previous one.
            m_SoundSource.pitch = pitch;
            m_SoundSource.PlayOneShot(audioClip);
        }
    }

    public void PlaySound(string clip, float delay = 0, float pitch = DEFAULT_PITCH_RANGE)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);

        if (delay > 0)
        {
            StartCoroutine(PlaySoundDelayed(audioClip, delay, pitch));
        }
        else
        {
            m_SoundSource.pitch = pitch;
            m_SoundSource.PlayOneShot(audioClip);
        }
    }

    public void PlaySoundLowPitch (string clip, float delay = 0)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);

        if (delay > 0)
        {
            StartCoroutine(PlaySoundDelayed(audioClip, delay, LOW_PITCH_RANGE));
        }
        else
        {
            m_SoundSource.pitch = LOW_PITCH_RANGE;
            m_SoundSource.PlayOneShot(audioClip);
        }
    }

    public void PlaySoundHighPitch (string clip, float delay = 0)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);

        if (delay > 0)
        {
            StartCoroutine(PlaySoundDelayed(audioClip, delay, HIGH_PITCH_RANGE));
        }
        else
        {
            m_SoundSource.pitch = HIGH_PITCH_RANGE;
            m_SoundSource.PlayOneShot(audioClip);
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the delay stretches while GameManager.Pause holds
    /// Time.timeScale at 0.
    /// </summary>
    private IEnumerator PlaySoundDelayed(AudioClip audioClip, float delay, float pitch = DEFAULT_PITCH_RANGE)
    {
        yield return new WaitForSeconds(delay);
        m_SoundSource.pitch = pitch;
        m_SoundSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Plays one of the clips, at a random pitch when randomizePitch is set.
    /// </summary>
    public void PlayRandomSound(bool randomizePitch, params string[] clips)
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to
        // clips.Length - 1, and at least one clip is needed.
        int rand = Random.Range(0, clips.Length);

        if (randomizePitch)
        {
            PlaySoundRandomPitch(clips[rand]);
        }
        else
        {
            PlaySound(clips[rand]);
        }
    }

    public void PlayMusic (string clip, bool loop = true)
    {
        // Stopping first and then replacing the clip makes a new track start from its beginning,
        // and the loop setting is reset on each call.
        m_MusicSource.Stop();
        m_MusicSource.clip = AssetManager.Instance.GetAsset<AudioClip>(clip);
        m_MusicSource.loop = loop;
        m_MusicSource.Play();
    }

    /// <summary>
    /// Plays whatever clip is already on the music source, as left by the last PlayMusic.
    /// </summary>
    public void PlayMusic()
    {
        m_MusicSource.Play();
    }

    public void PlayRandomMusic (bool loop, params string[] clips)
    {
        int rand = Random.Range(0, clips.Length);
        PlayMusic(clips[rand], loop);
    }

    public void PlayMusicOneShot (string clip)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);

        // PlayOneShot layers the clip over the current music without replacing its clip or loop
        // setting.
        m_MusicSource.PlayOneShot(audioClip);
    }

    public void SetSoundVolume(float volume)
    {
        // Dialogue follows the effects volume, while MuteSound only reaches the effects source.
        m_SoundSource.volume = volume;
        m_DialogueSource.volume = volume;
    }

    public void MuteSound(bool mute)
    {
        m_SoundSource.mute = mute;
    }

    public void PlayDialogue (string clip, float delay = 0)
    {
        AudioClip audioClip = AssetManager.Instance.GetAsset<AudioClip>(clip);

        if (delay > 0)
        {
            StartCoroutine(PlayDialogueDelayed(audioClip, delay));
        }
        else
        {
            // Assigning the clip and calling Play replaces any dialogue still playing, unlike the
            // one-shot effects, which overlap.
            m_DialogueSource.clip = audioClip;
            m_DialogueSource.Play();
        }
    }

    private IEnumerator PlayDialogueDelayed(AudioClip audioClip, float delay)
    {
        yield return new WaitForSeconds(delay);
        m_DialogueSource.clip = audioClip;
        m_DialogueSource.Play();
    }

    public void StopDialogue()
    {
        m_DialogueSource.Stop();
    }

    /// <summary>
    /// Both values read the dialogue source, so they describe the line started by the latest
    /// PlayDialogue, and DialogueLength needs a clip to be assigned.
    /// </summary>
    public float DialogueLength {
        get { return m_DialogueSource.clip.length; }
    }

    public float DialogueTime
    {
        get { return m_DialogueSource.time; }
    }

    public void SetMusicVolume (float volume)
    {
        m_MusicSource.volume = volume;
    }

    public void MuteMusic (bool mute)
    {
        m_MusicSource.mute = mute;
    }

    public void PauseMusic ()
    {
        m_MusicSource.Pause();
    }

    public void StopMusic ()
    {
        m_MusicSource.Stop();
    }

    public override void Clear()
    {
        base.Clear();

        m_SoundSource = null;
        m_DialogueSource = null;
        m_MusicSource = null;
    }
}
