/*
 * Plays a sound picked by the object's tag, money for "Money_Exp" and gas otherwise, then removes
 * the object about 1.5 seconds after its first frame.
 */
using UnityEngine;

public class Cleaner : MonoBehaviour
{
    public AudioClip MoneySoud;
    public AudioClip GasSoud;

    AudioSource Sounds;

    void Start()
    {
        if (this.CompareTag("Money_Exp"))
        {
            Sounds = PlayAudio(MoneySoud);
        }
        else
        {
            Sounds = PlayAudio(GasSoud);
        }

    }

    void Update()
    {
        Destroy(this.gameObject,1.5f);
    }

    AudioSource PlayAudio(AudioClip clip)
    {
        // The new source belongs to this object, so the sound ends when the object is destroyed.
        AudioSource newAudioSource = this.gameObject.AddComponent<AudioSource>();
        newAudioSource.clip = clip;
        newAudioSource.Play();
        return newAudioSource;
    }
}
