using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character asset (Resources/Metadatas). The asset name is the character's name.
/// Locked characters show "？？？" instead of their texts.
/// </summary>
public class CharacterMetadata : ScriptableObject
{
    public string id;
    public string type;
    /// <summary>
    /// Place in the collection grid; 0 keeps it out of the grid.
    /// </summary>
    public int order;
    public List<AnimationInfo> animationInfoList = new List<AnimationInfo>();

    private string lockKey
    {
        get { return "character/" + id; }
    }

    public bool isLocked
    {
        get { return Models.Get<LockedModel>().IsLocked(lockKey); }
    }

    public void ForceUnlock()
    {
        Models.Get<LockedModel>().Unlock(lockKey);
    }

    public string localizedDisplayName
    {
        get { return Localize("name/"); }
    }

    public string localizedShortName
    {
        get { return Localize("short_name/"); }
    }

    public string localizedComment
    {
        get { return Localize("comment/"); }
    }

    protected string Localize(string prefix)
    {
        return isLocked ? "？？？" : Localization.Get(prefix + id);
    }
}
