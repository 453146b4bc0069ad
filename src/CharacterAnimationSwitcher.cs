/*
 * Cycles a character's animation on each call to SwitchAnimation. From Walk it plays Damage once
 * with the image collider off. The PlayDamageAnimation coroutine then shows Damage_0 after half a
 * second, turns the collider back on after another half second and calls SwitchAnimation again to
 * move on. A sprite tinted black, as the collection frames do for locked characters, ignores the
 * switch.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// キャラクターのアニメーションを切り変える。
/// </summary>
public class CharacterAnimationSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject image;

    private CharacterAnimator _animator;

    /// <summary>
    /// The _character meta.
    /// </summary>
    private EnemyMetadata _characterMeta;


    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        _animator = base.gameObject.GetComponent<CharacterAnimator>();
    }

    /// <summary>
    /// アニメーションの切り替え。
    /// </summary>
    public void SwitchAnimation()
    {
        // Cancels a pending damage sequence so it does not call SwitchAnimation a second time.
        base.StopCoroutine("PlayDamageAnimation");

        if (_animator.spriteAnimator.Sprite.color == Color.black)
        {
            return;
        }

        var currentAnimationInfo = _animator.characterMetadata.animationInfoList.Find((AnimationInfo anim) =>
            {
                return anim.name == _animator.currentAnimationName;
            });

        // Returns -1 when the current animation is not in the list, and then the first one plays.
        var currentIndex = _animator.characterMetadata.animationInfoList.IndexOf(currentAnimationInfo);
        // For a list of Walk then Damage: Walk is at index 0 and next is 1, so the Damage branch
        // runs; Damage is at 1 and next is 2, past the end, so the first entry, Walk, plays.
        var nextIndex = currentIndex + 1;

        //リストの数を超えていれば最初のアニメーションに変更
        if (currentAnimationInfo == null || nextIndex > _animator.characterMetadata.animationInfoList.Count - 1)
        {
            var nextAnimation = _animator.characterMetadata.animationInfoList.First();
            _animator.PlayAnimation(nextAnimation.name, true, 1f);
        }
        else
        {
            //Walkアニメーションなら、Damageアニメーションを再生し、さらにSwitchAnimation再帰呼び出しを遅らせる
            //Walkじゃなければ、Walkアニメーションを再生
            var nextAnimationName = string.Empty;
            if (currentAnimationInfo.name == "Walk")
            {
                // The collider stays off for the damage second, until the coroutine or
                // StopPlayDamageAnimation enables it again.
                image.collider.enabled = false;
                nextAnimationName = "Damage";
                _animator.PlayAnimation(nextAnimationName, false, 1f);
                base.StartCoroutine("PlayDamageAnimation");
            }
            else
            {
                nextAnimationName = "Walk";
                _animator.PlayAnimation(nextAnimationName, true, 1f);
            }
        }
    }

    public void StopPlayDamageAnimation()
    {
        image.collider.enabled = true;
        base.StopAllCoroutines();
    }

    private IEnumerator PlayDamageAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        _animator.spriteAnimator.Sprite.spriteName = "Damage_0";
        yield return new WaitForSeconds(0.5f);

        image.collider.enabled = true;

        //勝手に呼び出し
        SwitchAnimation();
    }
}
