/*
 * Plays music and sound effects and keeps them in line with on/off flags stored in PlayerPrefs
 * under music and sound. Awake fetches the music AudioSource on this object before Start sets the
 * main clip and applies both settings, and the settings are applied again whenever the app
 * resumes. Music is silenced by setting its volume, not by stopping it, so playback continues
 * underneath. Each effect plays through PlaySoundSpecific, which sets the effects source volume to
 * 1 or 0 from the sound flag. Every refresh also updates the matching options button.
 */
using UnityEngine;

public class SoundManager : GameClass {
    public AudioClip mainMusic;
    private AudioSource mainAudioSource;

    public AudioSource mainSoundAudioSource;
    public AudioClip buttonSound;
    public AudioClip buildSound;
    public AudioClip purchaseSound;
    public AudioClip tapSound;

    public void PlayBuildSound() {
        PlaySoundSpecific(mainSoundAudioSource, buildSound);
    }

    public void PlayPurchaseSound() {
        PlaySoundSpecific(mainSoundAudioSource, purchaseSound);
    }

    public void PlayTapSound() {
        PlaySoundSpecific(mainSoundAudioSource, tapSound);
    }

    public void PlayButtonSound() {
        PlaySoundSpecific(mainSoundAudioSource, buttonSound);
    }

    void Awake() {
        mainAudioSource = GetComponent<AudioSource>();
    }

    void Start() {
        ChangeMusic(mainMusic);
        RefreshSound();
        RefreshMusic();
    }

    public void ChangeMusic(AudioClip newMusic) {
        if (newMusic != mainAudioSource.clip) { // dont stop same clip
            mainAudioSource.clip = newMusic;
            mainAudioSource.Play();
        }
    }

    public void PlaySoundSpecific(AudioSource newAudioSource, AudioClip musicToPlay) {
        if (musicToPlay == null) { return; }
        // Nothing plays when the source is missing or disabled, or when the global AudioListener
        // is paused.
        if (newAudioSource != null
            && newAudioSource.enabled == true
            && AudioListener.pause == false) {
            newAudioSource.PlayOneShot(musicToPlay);
            if (IsSoundOn()) {
                newAudioSource.volume = 1.0f;
            } else {
                newAudioSource.volume = 0.0f;
            }
        }
    }

    public void PlaySound(AudioSource newAudioSource, AudioClip[] musicToPlay) {
        if (musicToPlay == null) { return; }
        if (musicToPlay.Length <= 0) { return; }
        // With int arguments, Random.Range never returns the upper bound. Three clips therefore
        // give an index of 0, 1 or 2.
        PlaySoundSpecific(newAudioSource, musicToPlay[Random.Range(0, musicToPlay.Length)]);
    }

    // MUSIC - INIT - Needed to load of the current preferences
    void OnApplicationPause(bool pauseStatus) {
        // Only resuming, when pauseStatus is false, reapplies the stored settings; pausing changes
        // nothing.
        if (!pauseStatus) {
            RefreshSound();
            RefreshMusic();
        }
    }

    // MUSIC - Manual TOGGLER - Used with a UI handler
    public void ToggleMusic() {
        if (IsMusicOn()) {
            TurnMusicOff();
        } else {
            TurnMusicOn();
        }
    }

    public bool IsMusicOn() {
        // An unset key reads as 0, so music counts as off until TurnMusicOn stores 1; IsSoundOn
        // follows the same rule for sound.
        if (PlayerPrefs.GetInt("music") == 1) {
            return true;
        } else {
            return false;
        }
    }

    // MUSIC - ON
    public void TurnMusicOn() {
        PlayerPrefs.SetInt("music", 1);
        RefreshMusic();
    }

    // MUSIC - OFF
    public void TurnMusicOff() {
        PlayerPrefs.SetInt("music", 0);
        RefreshMusic();
    }

    // MUSIC - SET MUSIC
    public void RefreshMusic() {
        if (IsMusicOn()) {
            // When music is on it plays at volume 0.6; when off, the volume is 0 while the clip
            // keeps playing.
            mainAudioSource.volume = 0.6f;
        } else {
            mainAudioSource.volume = 0.0f;
        }
        GetUIManager().optionsUI.UpdateMusicButton();
    }

    // SOUNDS - TOGGLER - used with a UI handler
    public void ToggleSound() {
        if (IsSoundOn()) {
            TurnSoundOff();
        } else {
            TurnSoundOn();
        }
    }

    public bool IsSoundOn() {
        if (PlayerPrefs.GetInt("sound") == 1) {
            return true;
        } else {
            return false;
        }
    }

    // SOUNDS - ON
    public void TurnSoundOn() {
        PlayerPrefs.SetInt("sound", 1);
        RefreshSound();
    }

    // SOUNDS - OFF
    public void TurnSoundOff() {
        PlayerPrefs.SetInt("sound", 0);
        RefreshSound();
    }

    // SOUNDS
    public void RefreshSound() {
        // The effects volume is not changed here; the next PlaySoundSpecific call applies the
        // current setting.
        GetUIManager().optionsUI.UpdateSoundButton();
    }
}
