/*
 * Runs the final encounter of the ending. The enemy sprite ignores touches until Moved, and the
 * first touch spawns a wind effect, records discovery and a defeat, and half a second later plays
 * the scream, a hit effect and two damage frames. A white fade then covers the screen, and
 * PlayerPrefs mark the ending as played.
 */
using UnityEngine;
using System.Collections;
using System;

public class EnddingEnemycontrol : MonoBehaviour
{
	[SerializeField]
	GameObject enddingFadein;

	[SerializeField]
	UISprite lisa;

	[SerializeField]
	GameObject Windy;

	[SerializeField]
	GameObject Effect;

	[SerializeField]
    GameObject voicePrefab;

    [SerializeField]
    EnemyMetadata LisaMeta;

	bool Touched;
	bool Once = true;

    void OnEnable()
    {
		// The collider stays off until Moved, so the enemy cannot be touched while entering; the
		// loads below replace any prefabs set in the inspector.
		lisa.collider.enabled = false;
        lisa.MakePixelPerfect();

		enddingFadein = Resources.Load ("Effects/EnddingFadeIn") as GameObject;
		Windy = Resources.Load ("Effects/Wind 4") as GameObject;
		Effect = Resources.Load ("Effects/Hit Effect 1") as GameObject;

        voicePrefab = Resources.Load("Home/Voice Object") as GameObject;
    }
    public void Moved()
    {
        lisa.collider.enabled = true;
        lisa.gameObject.GetComponent<UISpriteAnimation>().enabled = false;
        lisa.spriteName = "Stand_0";
    }

    public void LisaTouched()
    {
		// Touched is never reset, so the wind, the discovery and the defeat count happen only once
		// per instance.
		if (Touched)
			return;
		
		Touched = true;

		Debug.LogError ("touched");

        GameObject WindForEnding = Instantiate(Windy) as GameObject;
        WindForEnding.GetComponent<WindsControl>().lastEnemy = this.gameObject;
        WindForEnding.transform.parent = this.transform;
        WindForEnding.transform.localPosition = Vector3.zero;
        // The wind is a child of this enemy at twice its scale, and it is given this object as
        // lastEnemy.
        WindForEnding.transform.localScale = Vector3.one * 2f;

        // Discover only once
        if (Linker.Get<Enemies>().IsNew(LisaMeta))
        {
            Linker.Get<Enemies>().Discover(LisaMeta);
        }

        // Add Count
        Linker.Get<Enemies>().AddDefeatCount(LisaMeta);

        StartCoroutine("WindyPosCheck", WindForEnding);
    }

    IEnumerator WindyPosCheck(GameObject box)
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("PlayDamageAnimation");
    }

    IEnumerator PlayDamageAnimation()
    {
        // voice prefab create
        GameObject voiceObj = Instantiate(voicePrefab) as GameObject;
        AudioSource audioSource = voiceObj.GetComponent<AudioSource>();
        audioSource.clip = Resources.Load("Audio Files/Enemy Voices/JK/lisa/lisa_scream_01") as AudioClip;
        audioSource.Play();



        // Hit Effect Prefab
        GameObject hitEffect = Instantiate(Effect) as GameObject;

        hitEffect.transform.parent = this.transform;

        hitEffect.transform.localScale = Vector3.one;

        // The offset is added to this object's own local position; for example, (50, 0) with draws
        // -20 and 300 gives (30, 300, 0).
        hitEffect.transform.localPosition = GetRandomPoint(transform.localPosition);

        // Sprite Change Setting
        lisa.spriteName = "Damage_1";
        lisa.MakePixelPerfect();

        yield return new WaitForSeconds(0.5f);

        // Sprite Change Setting
        lisa.spriteName = "Damage_0";
        lisa.MakePixelPerfect();

        yield return new WaitForSeconds(0.5f);

        // White Blocker Make
        GameObject whiteBlocker = Instantiate(enddingFadein) as GameObject;
        whiteBlocker.transform.parent = transform;
        whiteBlocker.transform.localPosition = Vector3.zero;
        // Scaled 20 times so the fade covers the screen around the enemy.
        whiteBlocker.transform.localScale = Vector3.one * 20f;

        // Play Ending Check Setting
        PlayerPrefs.SetString("EnddingEnd", "true");
        PlayerPrefs.SetString("EnddingStart", "false");

    }

    public Vector3 GetRandomPoint(Vector3 pos)
    {
        float x = UnityEngine.Random.Range(-100f, 100f);
        // x lies in [-100, 100] and y in [0, 400], so the hit never appears below the given point.
        float y = UnityEngine.Random.Range(0f, 400f);

        return new Vector3(pos.x + x, pos.y + y, 0f);
    }
}
