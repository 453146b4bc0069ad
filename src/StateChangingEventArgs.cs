/*
 * Sent before the old state exits; from is null on the first change.
 */
using System;

public class StateChangingEventArgs : EventArgs
{
    public readonly string from;
    public readonly string to;

    public StateChangingEventArgs(string from, string to)
    {
        this.from = from;
        this.to = to;
    }
}
