using UnityEngine;

/// <summary>
/// Plays a character's voice; the text balloon shows while the voice plays.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CharacterSpeaker : MonoBehaviour
{
    public UIWidget textBalloon;

    private AudioSource _audioSource;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Speak(VoiceMetadata voice)
    {
        _audioSource.clip = voice.LoadAudio();
        _audioSource.Play();
    }

    void Update()
    {
        textBalloon.gameObject.SetActive(_audioSource.isPlaying);
    }
}
