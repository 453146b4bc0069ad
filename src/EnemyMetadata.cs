using UnityEngine;

/// <summary>
/// An enemy girl (or boy) of the field.
/// </summary>
public class EnemyMetadata : CharacterMetadata
{
    public int Exp;
    /// <summary>
    /// 0: a girl of her school year, 1: may appear at any stage, 2: has no side stories.
    /// </summary>
    public int GrilType;
    public int rarity;
    /// <summary>
    /// The stage whose first spawn is this enemy; 0 for none.
    /// </summary>
    public int stageNumber;
    /// <summary>
    /// Prefab name under Character Prefabs/Enemy Prefabs; empty for the default one.
    /// </summary>
    public string prefab;
    public VoiceMetadata[] damageVoices = new VoiceMetadata[0];
    public string SnsShareText;
    /// <summary>
    /// Side stories, each unlocked at the defeat count of the same index in Unlockcondition.
    /// </summary>
    public string[] StoryName = new string[0];
    public int[] Unlockcondition = new int[0];
    public string griName_moji;
    public string grilFurigana;
    public string grilName_English;

    /// <summary>
    /// Spawn weight by rarity, raised while a rarity ticket is held.
    /// </summary>
    public float spawnRate
    {
        get
        {
            if (Linker.Get<Inventory>().gainRarityTicket.count > 0)
            {
                return Constants.Enemy.gainedSpawnRate(rarity);
            }
            return Constants.Enemy.normalSpawnRate(rarity);
        }
    }

    public bool hasDamageVoice
    {
        get { return damageVoices.Length > 0; }
    }

    public VoiceMetadata SelectDamageVoice()
    {
        return new Lottery().ChooseOne(damageVoices);
    }
}
