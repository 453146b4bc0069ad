/*
 * Each frame, checks the state manager's current state to run one appeal countdown on Time.time,
 * then sends the message to the Character found among its parents in Awake.
 */
using UnityEngine;

/// <summary>
/// After appealSeconds of walking and idling, tells the character "appeal_trigger".
/// </summary>
public class CharacterMessageTimer : MonoBehaviour
{
    public StateManager stateManager;
    public float appealSeconds = 20f;

    private Character _character;
    private CountDownTimer _appealTimer;

    void Awake()
    {
        _character = GetComponentInParent<Character>();
    }

    public void Stop()
    {
        _appealTimer = null;
    }

    void Update()
    {
        var state = stateManager.currentStateName;
        // The countdown starts only when no timer exists, and leaving Walk or Idle does not reset
        // it; only firing or Stop clears it.
        if (_appealTimer == null && (state == "Walk" || state == "Idle"))
        {
            _appealTimer = CountDownTimer.StartNew(appealSeconds, () => Time.time);
        }
        if (_appealTimer != null && _appealTimer.isZero)
        {
            _appealTimer = null;
            _character.CharacterMessage("appeal_trigger");
        }
    }
}
