/*
 * Caches audio clips loaded from Resources/AudioClip by name and plays them on two AudioSources.
 * The effect source is reused from the GameObject or added in Awake, and is set to 0.7 volume. The
 * UI source is added lazily on first use. Every play path checks GameSetting.SoundOn first, and
 * SoundKey holds the clip names that callers pass in.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : SingleInstance<SoundManager> {

    Dictionary<string, AudioClip> _soundDictionary;
    AudioSource[] audioSources;
    AudioSource audioSourceEffect;

    AudioSource _uiAudioSource;

    /// <summary>
    /// Created on first access, so a UI sound never shares the effect source and cannot cut off a
    /// running effect.
    /// </summary>
    private AudioSource UIAudioSource
    {
        get {
            if (_uiAudioSource == null)
            {
                _uiAudioSource = gameObject.AddComponent<AudioSource>();
                _uiAudioSource.volume = 1;
                _uiAudioSource.playOnAwake = false;
                _uiAudioSource.loop = false;
            }
            return _uiAudioSource;
        }
    }

    void Awake() {
        SingleInstance<SoundManager>.Instance = this;
        if (gameObject.GetComponent<AudioSource>() == null) {
            audioSourceEffect = gameObject.AddComponent<AudioSource>();
        } else {
            audioSourceEffect = gameObject.GetComponent<AudioSource>();
        }
        audioSourceEffect.volume = 0.7f;
        _soundDictionary = new Dictionary<string, AudioClip>();

    }

    void loadAudioClip(string name) {
        // For a missing resource, Resources.Load returns null and that null is cached, so the clip
        // is never looked up again.
        if (_soundDictionary.ContainsKey(name)) {
            return;
        }
        
        AudioClip clip = Resources.Load<AudioClip>("AudioClip/" + name);
        _soundDictionary[name] = clip;
    }

    public AudioClip clipForName(string name) {
        if (!_soundDictionary.ContainsKey(name)) {
            loadAudioClip(name);
        }
        return _soundDictionary[name];
    }

    public void PlayAudioEffect(string audioEffectName, bool loop = false) {
        if (!SingleInstance<GameSetting>.Instance.SoundOn) {
            return;
        }

        if (!_soundDictionary.ContainsKey(audioEffectName)) {
            loadAudioClip(audioEffectName);
        }
        // With a single effect source, starting a new effect replaces and stops the one already
        // playing.
        audioSourceEffect.clip = _soundDictionary[audioEffectName];
        audioSourceEffect.loop = loop;
        audioSourceEffect.Play();
    }

    public void StopAudioEffect() {
        audioSourceEffect.Stop();
    }

    public void PlayUISoundEffect(UIAFX afxType) {
        if (SingleInstance<GameSetting>.Instance.SoundOn)
        {
            // Any other UIAFX value plays nothing.
            switch (afxType) {
                case UIAFX.ui_click:
                case UIAFX.close_click:
                case UIAFX.buy_click:
                    PlayUIAudio(SoundKey.click);
                    break;
                case UIAFX.next_click:
                case UIAFX.play_click:
                    PlayUIAudio(SoundKey.play);
                    break;
            }
        }
    }

    public void PlayUIAudio(string name) {
        if (SingleInstance<GameSetting>.Instance.SoundOn) {
            UIAudioSource.clip = clipForName(name);
            UIAudioSource.Play();
        }
    }
}

public class SoundKey {
    public const string background = "bgm";
    public const string play = "gotoplay";
    public const string click = "click";
    public const string letter_x = "slide";
    /// <summary>
    /// letter_x and unletter_x name the same clip.
    /// </summary>
    public const string unletter_x = "slide";
    public const string shuffle = "refresh";
    public const string daily = "dailyreward";

    public const string open = "openbox";
    public const string word_right = "game_word_right";
    public const string word_wrong = "game_word_wrong";
    public const string word_already = "game_word_already";
    public const string word_bonus = "game_word_bonus";
    public const string hint = "gamehint";
    public const string win = "gamewin";
    public const string welldone = "great";
    public const string coin = "coin";
    public const string coindone = "coindone";
}
