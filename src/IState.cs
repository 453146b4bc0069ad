using System.Collections;

/// <summary>
/// A component on a StateManager's state object, told when the state is entered and left.
/// </summary>
public interface IState
{
    void OnEnter(Hashtable parameters);

    void OnExit();
}
