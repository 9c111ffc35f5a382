/*
 * Plays all game audio through one AudioSource on the same object. Start sets that source's volume
 * to the music level and starts the default track, and PlayDefaultMusic or PlayMusic later swap in
 * another clip. Every sound-effect method funnels into PlayOneRandomSound, which plays a random
 * clip from its array with PlayOneShot at SFXVolume, so effects sound over the current music
 * without replacing it. Because music and effects share the source, Start must assign audioSource
 * before any Play call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RequireComponent ensures the GetComponent call in Start finds an AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : Singleton<AudioManager> {

    private AudioSource audioSource;

    [Header("Coin Sounds")]
    public AudioClip[] coinSounds;
    public AudioClip[] severalCoinSound;

    [Header("Jump Sounds")]
    public AudioClip[] jumpSounds;

    [Header("Move Sounds")]
    public AudioClip[] moveSounds;

    [Header("Power Up Sounds")]
    public AudioClip[] powerActivatedSounds;
    public AudioClip[] powerDeactivatedSounds;

    [Header("Hit Sounds")]
    public AudioClip[] hitSounds;

    [Header("UI Sounds")]
    public AudioClip[] regularClick;
    public AudioClip[] specialClick;
    public AudioClip[] neutralClick;

    [Header("Death Sounds")]
    public AudioClip[] deathSound;

    [Header("Music Settings")]
    public AudioClip defaultGameMusic;
    /// <summary>
    /// Each entry pairs a GameMode with candidate tracks, and PlayMusic uses the first entry whose
    /// mode matches.
    /// </summary>
    public List<MusicStack> gameMusic;

    [Header("Settings")]
    [Range(0f, 1f)]
    public float SFXVolume = 0.5f;

    [Range(0f, 1f)]
    public float backMusicVolume = 0.25f;

    void Start () {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = backMusicVolume;
        PlayDefaultMusic();
	}

    public void PlayDefaultMusic()
    {
        audioSource.clip = defaultGameMusic;
        audioSource.Play();
    }

    public void PlayMusic(GameMode mode)
    {
        MusicStack stack = null;
        foreach (MusicStack musicStack in gameMusic)
        {
            if (musicStack.mode == mode)
            {
                stack = musicStack;
                break;
            }
        }

        // Integer Random.Range excludes its upper bound, so three tracks give an index of 0, 1 or
        // 2.
        int musicIndex = Random.Range(0, stack.music.Count);

        AudioClip clip = stack.music[musicIndex];
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void PlayCoinSound()
    {
        PlayOneRandomSound(coinSounds);
    }

    public void PlaySeveralCoinSound()
    {
        PlayOneRandomSound(severalCoinSound);
    }

    public void PlayJumpSound()
    {
        PlayOneRandomSound(jumpSounds);
    }

    public void PlayHitSound()
    {
        PlayOneRandomSound(hitSounds);
    }

    public void PlayPowerActivatedSound()
    {
        PlayOneRandomSound(powerActivatedSounds);
    }

    public void PlayPowerDeactivatedSound()
    {
        PlayOneRandomSound(powerDeactivatedSounds);
    }

    public void PlayMoveSound()
    {
        PlayOneRandomSound(moveSounds);
    }

    public void PlayRegularClickSound()
    {
        PlayOneRandomSound(regularClick);
    }

    public void PlayNeutralClickSound()
    {
        PlayOneRandomSound(neutralClick);
    }

    public void PlaySpecialClickSound()
    {
        PlayOneRandomSound(specialClick);
    }

    public void PlayDeathSound()
    {
        PlayOneRandomSound(deathSound);
    }
    
    private void PlayOneRandomSound(AudioClip[] clips)
    {
        // The upper bound is excluded here too, so a four-clip array gives an index from 0 to 3.
        int index = Random.Range(0, clips.Length);

        AudioClip clip = clips[index];

        audioSource.PlayOneShot(clip, SFXVolume);
    }

}

[System.Serializable]
public class MusicStack
{
    public GameMode mode;
    public List<AudioClip> music;
}
