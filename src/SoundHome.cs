using UnityEngine;

/// <summary>
/// Music and sound effects; the effect volume is the saved VolumeSound.
/// </summary>
public class SoundHome : MonoBehaviour
{
    public enum SOUNDHOME { BUTTON }

    public AudioSource music;
    public AudioSource sound;
    public AudioClip[] musics;
    public AudioClip[] sounds;

    private void Awake()
    {
        sound.volume = PlayerPrefs.GetFloat("VolumeSound", 1);
    }

    public void PlayMusic(int index)
    {
        music.clip = musics[index];
        music.Play();
    }

    public void PlaySoundOneShot(int index)
    {
        sound.PlayOneShot(sounds[index]);
    }
}
