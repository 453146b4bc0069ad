/*
 * Fills an enemy detail panel from its metadata. Locked enemies show a black standing silhouette
 * with the SNS buttons and English name sprite hidden; unlocked ones show them, with the sprite
 * picked by name. It also sets the name, reading, comment, defeat count and rarity stars.
 * playDamageVoice plays a damage voice only while a damage frame is shown.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクターの詳細情報を保持する。
/// </summary>
public class CollectionDetailFrameEnemy : MonoBehaviour
{
	/// <summary>
	/// Prefix for the English name sprite: a grilName_English of Abc selects label_name_Abc.
	/// </summary>
	private const string englishFrontName = "label_name_";

	[Header("Information")]
	public CharacterAnimator animator;
	public GameObject SNSButtons;
	public UILabel displayNameLabel;
	public UILabel commentLabel;
	public UILabel defeatCountLabel;
	public RarityStars rarityStars;
	public UISprite englishNameSprite;
	public UILabel furiganaName;

	public EnemyMetadata _metadata;

	/// <summary>
	/// Initialize the specified metadata.
	/// </summary>
	/// <param name='metadata'>
	/// Metadata.
	/// </param>
	public void Initialize(EnemyMetadata metadata)
	{
		this._metadata = metadata;
		animator.characterMetadata = this._metadata;
        var animInfo = animator.PlayAnimation("Walk", true);

        if (animInfo == null)
        {
            animator.spriteAnimator.Sprite.atlas = null;
        }

        // set color
        if (metadata.isLocked)
        {
            animator.PlayAnimation("Stand", false);
			animator.spriteAnimator.Sprite.color = Color.black;

            SNSButtons.SetActive(false);
            englishNameSprite.gameObject.SetActive(false);
        }
        else
        {
			animator.spriteAnimator.Sprite.color = Color.white;

			SNSButtons.SetActive(true);
            englishNameSprite.gameObject.SetActive(true);
            englishNameSprite.spriteName = englishFrontName + this._metadata.grilName_English;
            englishNameSprite.MakePixelPerfect();
            // MakePixelPerfect sets the sprite's native size, and the scale then doubles it.
            englishNameSprite.transform.localScale = Vector3.one * 2;
        }

        this.displayNameLabel.text = metadata.localizedDisplayName;
        // The placeholder name also hides the reading.
        if (displayNameLabel.text == "？？？")
        {
            furiganaName.text = "？？？";

        }else{
            furiganaName.text = this._metadata.grilFurigana;
        }
        this.commentLabel.text = metadata.localizedComment;

		this.defeatCountLabel.text = Linker.Get<Enemies>().GetDefeatCount(metadata).ToString();
		this.rarityStars.Initialize(metadata.rarity, Constants.Enemy.rarityMax);
    }

    void Start()
    {
        // Places the panel at (0, 140, 0) in its parent's space when it starts, whatever position
        // it was given.
        transform.localPosition = new Vector3(0,140,0);
    }

    public void playDamageVoice()
    {
        if (_metadata)
       {
            // Damage_0 is the frame PlayDamageAnimation sets. Voices play only on this frame or
            // Damage_1, so calls during other frames stay silent.
            if (animator.spriteAnimator.Sprite.spriteName == "Damage_0" || animator.spriteAnimator.Sprite.spriteName == "Damage_1")
            {
                var voiceMeta = this._metadata.SelectDamageVoice();
                GameObject instance = Instantiate(Resources.Load("Home/Voice Object")) as GameObject;
                AudioSource audioSource = instance.GetComponent<AudioSource>();
                audioSource.clip = voiceMeta.LoadAudio();
                audioSource.Play();
            }
        }
    }
}
