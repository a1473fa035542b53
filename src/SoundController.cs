/*
 * Plays one-shot sounds on soundSource and music on musicSource from a single instance kept across
 * scenes. Start applies the saved mute flags. The two buttons toggle a flag, save it and swap the
 * button's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game's sounds; the sound and music mute choices are kept in PlayerPrefs.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance { get; private set; }

    public AudioClip dynamiteSound, clockSound, wipeSound, kickSound, buttonClickSound;
    public AudioSource soundSource, musicSource;
    public Sprite soundOnSprite, soundOffSprite, musicOnSprite, musicOffSprite;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // A stored 1 means muted; a missing key reads 0, so sound and music start on.
        soundSource.mute = PlayerPrefs.GetInt("SoundMute") == 1;
        musicSource.mute = PlayerPrefs.GetInt("MusicMute") == 1;
    }

    public void PlayAudio(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }

    public void StopAudio()
    {
        soundSource.Stop();
    }

    public void SoundButton(Image image)
    {
        soundSource.mute = !soundSource.mute;
        // Muting sound also stops any sound already playing, which the music button doesn't do.
        if (soundSource.mute)
            StopAudio();
        PlayerPrefs.SetInt("SoundMute", soundSource.mute ? 1 : 0);
        image.sprite = soundSource.mute ? soundOffSprite : soundOnSprite;
    }

    public void MusicButton(Image image)
    {
        musicSource.mute = !musicSource.mute;
        PlayerPrefs.SetInt("MusicMute", musicSource.mute ? 1 : 0);
        image.sprite = musicSource.mute ? musicOffSprite : musicOnSprite;
    }
}
