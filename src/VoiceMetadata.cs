using System;
using UnityEngine;

/// <summary>
/// A voice line: its name and the Resources path of its clip.
/// </summary>
[Serializable]
public class VoiceMetadata
{
    public string name;
    public string path;

    public AudioClip LoadAudio()
    {
        return Resources.Load<AudioClip>(path);
    }
}
