/*
 * Loads share and collection images from Resources by character id, returning null when no texture
 * sits at the path.
 */
using UnityEngine;

public class SNSCharacterImageLoader : MonoBehaviour
{
    static readonly string characterDirectory = "Sns/Character Share Images";
    static readonly string discoverEnemyDirectory = "Sns/Discover Enemy Share Images";
    /// <summary>
    /// Share images sit in the JKSprite subfolder, while LoadCharacterImageForCollection reads the
    /// same id from the parent folder.
    /// </summary>
    static readonly string characterSpriteName = characterDirectory + "/JKSprite";
    public static Texture2D LoadCharacterImage(CharacterMetadata metadata) 
    {
        return Resources.Load<Texture2D>(characterSpriteName + "/" + metadata.id);
    }

    public static Texture2D LoadDiscoverEnemyImage(CharacterMetadata metadata) 
    {
        return Resources.Load<Texture2D>(discoverEnemyDirectory + "/" + metadata.id);
    }

    public static Texture2D LoadCharacterImageForCollection(CharacterMetadata metadata) 
    {
        return Resources.Load<Texture2D>(characterDirectory + "/" + metadata.id);
    }
}
