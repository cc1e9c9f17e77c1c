using UnityEngine;

public class BGMControl : MonoBehaviour {
    AudioSource audioSource;
	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        TryPlayBGM();
        // Subscribes only after the first play attempt, so a setting change during Start is
        // missed; the subscription is removed in OnDestroy.
        SingleInstance<GameSetting>.Instance.SettingChange += onMusicSettingChange;
	}

    void OnDestroy() {
        SingleInstance<GameSetting>.Instance.SettingChange -= onMusicSettingChange;
    }

    void TryPlayBGM() {
        if (SingleInstance<GameSetting>.Instance.MusicOn) {
            audioSource.clip = SingleInstance<SoundManager>.Instance.clipForName("bgm");
            audioSource.Play();
        }
    }

    /// <summary>
    /// Only the "Music" key is handled. Turning it on reloads the cached clip and restarts it from
    /// the beginning.
    /// </summary>
    void onMusicSettingChange(string changeKey, bool value) {
        if (changeKey.Equals("Music")) {
            if (value) {
                audioSource.clip = SingleInstance<SoundManager>.Instance.clipForName("bgm");
                audioSource.Play();
            } else {
                if (audioSource.isPlaying) {
                    audioSource.Stop();
                }
            }
        }
    }
}
