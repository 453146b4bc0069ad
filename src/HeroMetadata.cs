/*
 * Hero character data; its skill name is read via Localize("skill/").
 */
using UnityEngine;

public class HeroMetadata : CharacterMetadata
{
    public string localizedSkillName
    {
        get { return Localize("skill/"); }
    }
}
