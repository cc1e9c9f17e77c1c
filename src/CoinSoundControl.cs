/*
 * Plays coin and coin-finished sounds from two pools of AudioSources set in the Inspector. Each
 * play takes the first idle source in its pool, so overlapping coins can sound together. Awake
 * registers the component as the shared instance, and the public methods check the sound setting
 * before scheduling the play with Invoke after the given delay.
 */
using UnityEngine;

public class CoinSoundControl : SingleInstance<CoinSoundControl>
{
    [SerializeField]
    private AudioSource[] coinAudio;

    [SerializeField]
    private AudioSource[] coinDoneAudio;


    private void Awake()
    {
        SingleInstance<CoinSoundControl>.Instance = this;
    }

    public void PlayCoinSound(float delay = 0.0f)
    {
        if (!SingleInstance<GameSetting>.Instance.SoundOn)
        {
            return;
        }

        // Invoke calls by method name, so renaming PlayCoinAudio silently breaks this. SoundOn is
        // checked now, not when the delay ends.
        Invoke("PlayCoinAudio", delay);
    }

    private void PlayCoinAudio()
    {
        // If every source in the pool is playing, the request is dropped.
        for (int i = 0; i < coinAudio.Length; i++)
        {
            if (!coinAudio[i].isPlaying)
            {
                coinAudio[i].Play();

                break;
            }
        }
    }

    public void PlayCoinDoneSound(float delay = 0.0f)
    {
        if (!SingleInstance<GameSetting>.Instance.SoundOn)
        {
            return;
        }

        Invoke("PlayCoinDoneAudio", delay);
    }

    private void PlayCoinDoneAudio()
    {
        for (int i = 0; i < coinDoneAudio.Length; i++)
        {
            if (!coinDoneAudio[i].isPlaying)
            {
                coinDoneAudio[i].Play();

                break;
            }
        }
    }

}
