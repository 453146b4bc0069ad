/*
 * Plays a named animation from a character's metadata on a SpriteAnimator. It first loads the
 * needed atlas through CharacterAtlases unless the sprite already uses it, then scales the frame
 * rate by a time factor. Enemy metadata uses one atlas for all animations, while other characters
 * use one atlas per animation.
 */
using System.Linq;
using SpriteAnimations;
using UnityEngine;

public class CharacterAnimator : MonoBehaviour {

    public bool isPlaying {
        get {
            return spriteAnimator.SpriteAnimation.isPlaying;
        }
    }

    public SpriteAnimator spriteAnimator;
    public CharacterMetadata characterMetadata;

    public string currentAnimationName {
        get;
        set;
    }

    public AnimationInfo PlayAnimation( string animationName,bool loop = false,float timeScale = 1 ) {
        var animationInfo = characterMetadata.animationInfoList.FirstOrDefault(
            i => i.name == animationName
        );

        // An unknown name logs only in debug builds and returns null, leaving the current
        // animation name and atlas unchanged.
        if ( animationInfo == null ) {
            if ( Debug.isDebugBuild ) {
                Debug.LogWarning( "not found animation: " + characterMetadata.id + " " + animationName );
            }
            return null;
        }

        currentAnimationName = animationName;

        if ( characterMetadata is EnemyMetadata ) {
            // These names must equal the asset names CharacterAtlases loads, otherwise the atlas
            // is reloaded on every call.
            if ( spriteAnimator.Sprite.atlas != null && spriteAnimator.Sprite.atlas.name.Equals( characterMetadata.id + " Animation Atlas" ) ) {
                // skip
            } else {
                spriteAnimator.Sprite.atlas = CharacterAtlases.LoadEnemyAtlas(
                    characterMetadata.type,characterMetadata.name,characterMetadata.id,
                    animationInfo.name );
            }
        } else {
            if ( spriteAnimator.Sprite.atlas != null && spriteAnimator.Sprite.atlas.name.Equals( characterMetadata.id + " " + animationName + " Atlas" ) ) {
                // skip
            } else {
                spriteAnimator.Sprite.atlas = CharacterAtlases.LoadAtlas(
                    characterMetadata.type,characterMetadata.name,characterMetadata.id,
                    animationInfo.name );
            }
        }

        // Mathf.RoundToInt rounds halves to the even integer, so 12 fps at timeScale 1.5 gives 18,
        // and 5 fps at 0.5 gives 2.
        var fps = Mathf.RoundToInt( animationInfo.fps * timeScale );
        spriteAnimator.PlayAnimation( animationInfo.name,loop,fps );

        return animationInfo;
    }

}
