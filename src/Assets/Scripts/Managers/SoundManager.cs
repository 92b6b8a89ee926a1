using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    [SerializeField]
    private AudioSource[] sfxSources;
    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioClip[] sfxClips;
    [SerializeField]
    private AudioClip[] musicClips;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (sfxSources == null || musicSource == null)
            {
                Debug.Log("AudioSource is NULL");
            }
            if (sfxClips == null || musicClips == null)
            {
                Debug.Log("AudioClip is NULL");
            }
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static SoundManager Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    #region Sfx

    public void PlaySfxOneShot(EAudioSource _source, EGameSfx _sfx)
    {
        sfxSources[(int)_source].PlayOneShot(sfxClips[(int)_sfx]);
    }

    public void PlaySfxOneShot(EAudioSource _source, EGameSfx _sfx, float _volume)
    {
        sfxSources[(int)_source].PlayOneShot(sfxClips[(int)_sfx], _volume);
    }

    public void PlaySfxSound(EAudioSource _source, EGameSfx _sfx)
    {
        PlaySfxLoop(_source, _sfx, 1f, false);
    }

    public void PlaySfxLoop(EAudioSource _source, EGameSfx _sfx, float _volume, bool _loop)
    {
        AudioSource source = sfxSources[(int)_source];
        source.clip = sfxClips[(int)_sfx];
        source.volume = _volume;
        source.loop = _loop;
        source.Play();
    }

    public void StopSfxSound(EAudioSource _source)
    {
        sfxSources[(int)_source].Stop();
    }

    public void PauseSfxSound(EAudioSource _source)
    {
        sfxSources[(int)_source].Pause();
    }

    public void StopAllSfx()
    {
        for (int i = 0; i < sfxSources.Length; i++)
        {
            sfxSources[i].Stop();
        }
    }

    public bool isSfxPlaying(EAudioSource _source)
    {
        return sfxSources[(int)_source].isPlaying;
    }

    #endregion

    #region Music

    public void PlayBackgroundMusic(EGameMusic _music)
    {
        musicSource.clip = musicClips[(int)_music];
        musicSource.loop = true;
        musicSource.Play();
    }

    public void StopBackgroundMusic()
    {
        musicSource.Stop();
    }

    public void PauseBackgroundMusic()
    {
        musicSource.Pause();
    }

    public void ResumeBackgroundMusic()
    {
        musicSource.UnPause();
    }

    #endregion
}
