using System;

/// <summary>
/// One sprite animation of a character: its name and frame rate.
/// </summary>
[Serializable]
public class AnimationInfo
{
    public string name;
    public int fps;
}
