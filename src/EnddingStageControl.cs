/*
 * Each enable hides the main menu and places a new ending enemy as a child at the origin with unit
 * scale.
 */
using UnityEngine;

public class EnddingStageControl : MonoBehaviour
{
    [SerializeField]
    GameObject EnemyForEndding;

    void OnEnable()
    {
		Linker.Get<ScreenMenu>().Hide();

        GameObject enemyForEndding = Instantiate(EnemyForEndding) as GameObject;
        enemyForEndding.transform.parent = this.transform;
        enemyForEndding.transform.localPosition = Vector3.zero;
        enemyForEndding.transform.localScale = Vector3.one;
    }
}
