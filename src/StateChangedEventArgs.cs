/*
 * Sent after a StateManager change; from is null when no state was current before.
 */
using System;

public class StateChangedEventArgs : EventArgs
{
    public readonly string from;
    public readonly string to;

    public StateChangedEventArgs(string from, string to)
    {
        this.from = from;
        this.to = to;
    }
}
