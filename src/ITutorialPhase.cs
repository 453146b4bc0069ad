/// <summary>
/// A tutorial step; TutorialManager runs the phases in id order.
/// </summary>
public interface ITutorialPhase
{
    int id { get; }
}
