using UnityEngine;

/// <summary>
/// While the character walks or idles, tells it "walk_complete" or "idle_complete" once that
/// state has lasted its seconds; the character then switches to the other one. After appealSeconds
/// of walking and idling it sends "appeal_trigger".
/// </summary>
public class CharacterMessageTimer : MonoBehaviour
{
    public StateManager stateManager;
    public float walkSeconds = 4f;
    public float idleSeconds = 3f;
    public float appealSeconds = 20f;

    private Character _character;
    private string _state;
    private CountDownTimer _timer;
    private CountDownTimer _appealTimer;

    void Awake()
    {
        _character = GetComponentInParent<Character>();
    }

    public void Stop()
    {
        _timer = null;
        _appealTimer = null;
    }

    void Update()
    {
        var state = stateManager.currentStateName;
        if (state != _state)
        {
            _state = state;
            _timer = null;
            if (state == "Walk")
            {
                _timer = CountDownTimer.StartNew(walkSeconds, () => Time.time);
            }
            else if (state == "Idle")
            {
                _timer = CountDownTimer.StartNew(idleSeconds, () => Time.time);
            }
        }

        if (_timer != null && _timer.isZero)
        {
            _timer = null;
            _character.CharacterMessage(state == "Walk" ? "walk_complete" : "idle_complete");
        }

        if (_appealTimer == null && _timer != null)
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
