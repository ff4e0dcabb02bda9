/*
 * Plays each of three clips once on the one AudioSource; PlayOneShot lets sounds overlap without
 * changing the source's own clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource audioSource;

    public AudioClip clickSound;

    public AudioClip wrongClickSound;

    public AudioClip gemSound;

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }

    public void PlayWrongClickSound()
    {
        audioSource.PlayOneShot(wrongClickSound);
    }

    public void PlayGemSound()
    {
        audioSource.PlayOneShot(gemSound);
    }
}
