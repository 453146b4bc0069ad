/*
 * On entry to the Damage state it loads a wind effect chosen by stage number and places it at the
 * origin of the movable area. Update measures the wind's x against the enemy's x at entry. Once
 * the two are within 100 units, it plays a damage voice once, swaps the sprite between damage
 * frames and spawns a hit effect. It also starts a one-second count, after which the enemy goes
 * away and the wind is removed.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamageState : MonoBehaviour, IState
{
	private const string WindyEffectPath = "Effects/Wind ";
	private const string hitEffectPath = "Effects/Hit ";
	
	public Enemy _enemy;
	public GameObject Wind;
	private GameObject effect;
	private GameObject hit;

	private GameObject WindyPrefab;
	private float checkOutTime;
	private float _enemy_x;
	
	private VoiceMetadata voiceBox;

	private bool audioPlayOnce = true;
	private int WindNumber = 1;

	private bool checkOut;

	public void OnEnter(Hashtable parameter)
	{
		WindNumber = PlayerPrefs.GetInt("StageNumber");
		// StartCoroutine runs WindyObjSelect up to its first yield right away, so WindyPrefab is
		// loaded before the Instantiate below.
		StartCoroutine("WindyObjSelect");

		Wind = Instantiate(WindyPrefab) as GameObject;
		Wind.transform.parent = GetComponentInParent<Enemy>().movableArea.transform;
		Wind.transform.localScale = Vector3.one * 2f;
		Wind.transform.localPosition = Vector3.zero;
		StopCoroutine("WindyObjSelect");

		_enemy = this.GetComponentInParent<Enemy>();
		_enemy.sprite.GetComponent<ExpValueInput>().addExpValue();

		_enemy.flip.enabled = false;
		_enemy_x = _enemy.transform.localPosition.x;
		effect = Resources.Load("Effects/Hit Effect 2") as GameObject;
	}
	
	private IEnumerator WindyObjSelect()
	{
		// Stage numbers map to prefab numbers: stages 1 and 2 give 1, stages 3 and 4 give 2,
		// stages 5 and 6 give 3, and anything higher gives 4. For example, stage 5 loads
		// Effects/Wind 3.
		if (WindNumber <= 2) { //ステージ1と2
			WindNumber = 1;
		} else if (WindNumber <= 4) { //ステージ3と4
			WindNumber = 2;
		} else if (WindNumber <= 6) { //ステージ5と6
			WindNumber = 3;
		} else { //ステージ7
			WindNumber = 4;
		}
		
		WindyPrefab = Resources.Load(WindyEffectPath + WindNumber.ToString()) as GameObject;
		yield return null;
	}

	void Update()
	{

		if (Wind.GetComponent<WindsControl>()._Enemy == null) {
			Wind.GetComponent<WindsControl>()._Enemy = _enemy;
		}

		if (Wind != null) {
			if (Wind.transform.localPosition.x - _enemy_x < 100f) {
				if (Wind.transform.localPosition.x - _enemy_x > -100f) {
					if(_enemy.metadata.hasDamageVoice && audioPlayOnce) {
						audioPlayOnce = false;

						CharacterSpeaker speaker = _enemy.speaker;
						speaker.textBalloon.depth = _enemy.animator.spriteAnimator.Sprite.depth + 1;
						speaker.textBalloon.transform.position = _enemy.animator.spriteAnimator.Sprite.worldCenter.SetY(_enemy.animator.spriteAnimator.Sprite.worldCorners[1].y );

						voiceBox = _enemy.metadata.SelectDamageVoice();
						speaker.Speak(voiceBox);
					}

					StartCoroutine(playDamageAnimation());

					// A new hit effect spawns only when no earlier one still exists.
					if (!hit) {
						hit = Instantiate(effect) as GameObject;
						hit.transform.parent = _enemy.transform.parent;
						hit.transform.localScale = Vector3.one;
						hit.transform.localPosition = GetRandomPoint(_enemy.transform.localPosition);
						hit.transform.eulerAngles = GetRandomRotation(hit.transform.localPosition);

					}

					checkOut = true;
				}
			}
		}

		if (checkOut) {
			checkOutTime += Time.deltaTime;
			if (checkOutTime >= 1.0f) {
				_enemy.goAwayStart();
				_enemy.GoAway();
				Wind.GetComponent<WindsControl>().killMe();
			}
		}
	}

	public Vector3 GetRandomPoint(Vector3 pos)
	{
		// x shifts by up to 100 either way, y rises by 450 and z is zeroed; from (10, 20, 5) the
		// result is (-90 to 110, 470, 0).
		float widthRandom = UnityEngine.Random.Range(-100f, 100f);
		float height = 450;

		return new Vector3(pos.x + widthRandom, pos.y + height, 0);
	}

	public Vector3 GetRandomRotation(Vector3 pos)
	{
		// pos is not read; the result is always a 30-degree rotation about z.
		float angle = 30.0f;

		return new Vector3(0, 0, angle);
	}

	IEnumerator playDamageAnimation()
	{
		_enemy.sprite.spriteName = "Damage_1";
		_enemy.sprite.MakePixelPerfect();
		yield return new WaitForSeconds(0.5f);
		_enemy.sprite.spriteName = "Damage_0";
		_enemy.sprite.MakePixelPerfect();
	}
		
	public void OnExit()
	{
	}
}
