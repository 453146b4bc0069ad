/*
 * Fills a hero detail panel: hands the metadata to the animator, plays Walk, turns a locked hero
 * into a black standing silhouette and sets the order, name, comment and optional skill labels.
 */
using UnityEngine;

/// <summary>
/// キャラクターの詳細情報を保持する。
/// </summary>
public class CollectionDetailFrame : MonoBehaviour
{
    [Header("Information")]
    public CharacterAnimator animator;
    public UILabel orderLabel;
    public UILabel displayNameLabel;
    public UILabel commentLabel;
    public UILabel skillLabel;

    HeroMetadata _metadata;

    /// <summary>
    /// Initialize the specified metadata.
    /// </summary>
    /// <param name='metadata'>
    /// Metadata.
    /// </param>
    public void Initialize(HeroMetadata metadata)
    {
        this._metadata = metadata;

        var isLocked = this._metadata.isLocked;

        animator.characterMetadata = this._metadata;
        var animInfo = animator.PlayAnimation("Walk", true);

        // PlayAnimation returns null when no Walk animation exists; clearing the atlas then shows
        // nothing.
        if (animInfo == null)
        {
            animator.spriteAnimator.Sprite.atlas = null;
        }

        // set color
        if (isLocked)
        {
            // Black is also the tint CharacterAnimationSwitcher checks to ignore switching.
            animator.PlayAnimation("Stand", false);
            animator.spriteAnimator.Sprite.color = Color.black;
        }
        else
        {
            animator.spriteAnimator.Sprite.color = Color.white;
        }

        this.orderLabel.text = metadata.order.ToString();
        this.displayNameLabel.text = metadata.localizedDisplayName;
        this.commentLabel.text = metadata.localizedComment;

        // The skill label is optional; an unassigned one is skipped.
        if (this.skillLabel)
        {
            this.skillLabel.text = metadata.localizedSkillName;
        }
    }
}
