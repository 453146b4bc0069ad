using UnityEngine;

/// <summary>
/// A staff member, unlocked by defeating the enemy paired with her.
/// </summary>
public class StaffMetadata : CharacterMetadata
{
    public int rare;
    public EnemyMetadata _enemymeta;
    public string LongName;
    public string shareName;
    /// <summary>
    /// Defeats of the paired enemy that unlock the special image.
    /// </summary>
    public int specialImageDefeatCount;

    public bool TryUnlockSpecialImage()
    {
        if (Linker.Get<Enemies>().GetDefeatCount(_enemymeta) < specialImageDefeatCount)
        {
            return false;
        }
        Models.Get<LockedModel>().Unlock("special_image/" + id);
        return true;
    }

    public string GetUnlockableCondition()
    {
        return string.Format(Localization.Get("COLLECTION_SPECIAL_IMAGE_UNLOCK_CONDITION"), specialImageDefeatCount);
    }
}
