using System;

/// <summary>
/// Counts seconds down on the given clock; isZero once they have passed.
/// </summary>
public class CountDownTimer
{
    private Func<float> _clock;
    private float _endTime;

    public CountDownTimer(Func<float> clock)
    {
        _clock = clock;
    }

    public static CountDownTimer StartNew(float seconds, Func<float> clock)
    {
        var timer = new CountDownTimer(clock);
        timer._endTime = clock() + seconds;
        return timer;
    }

    public bool isZero { get { return _clock() >= _endTime; } }
}
