using UnityEngine;

/// <summary>
/// A figure on the field: it moves inside its area and reacts to messages sent to it.
/// </summary>
public class Character : MonoBehaviour
{
    public Area movableArea;

    public void CharacterMessage(string msg)
    {
        OnCharacterMessage(msg);
    }

    protected virtual void OnCharacterMessage(string msg)
    {
    }
}
