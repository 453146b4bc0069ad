using System.Collections;
using UnityEngine;

/// <summary>
/// The player's character. It descends onto the field in its "Enter" state, then stands in "Idle".
/// </summary>
public class Hero : Character
{
    public StateManager stateManager;

    public float enterSeconds = 2f;

    public void Enter()
    {
        stateManager.ChangeState("Enter");
        StartCoroutine(FinishEnter());
    }

    private IEnumerator FinishEnter()
    {
        yield return new WaitForSeconds(enterSeconds);
        stateManager.ChangeState("Idle");
    }
}
