using UnityEngine;

/// <summary>
/// While the character walks or idles, tells it "walk_complete" or "idle_complete" once that
/// state has lasted its seconds; the character then switches to the other one.
/// </summary>
public class CharacterMessageTimer : MonoBehaviour
{
    public StateManager stateManager;
    public float walkSeconds = 4f;
    public float idleSeconds = 3f;

    private Character _character;
    private string _state;
    private CountDownTimer _timer;

    void Awake()
    {
        _character = GetComponentInParent<Character>();
    }

    public void Stop()
    {
        _timer = null;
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
    }
}
