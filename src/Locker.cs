using System.Collections.Generic;

/// <summary>
/// Locked while any owner holds it; one owner counts once however often it locks.
/// </summary>
public class Locker
{
    private HashSet<object> _owners = new HashSet<object>();

    public void Lock(object owner)
    {
        _owners.Add(owner);
    }

    public void Unlock(object owner)
    {
        _owners.Remove(owner);
    }

    public bool isLocked { get { return _owners.Count > 0; } }
}
