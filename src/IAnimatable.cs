/// <summary>
/// A character that plays its animations by name.
/// </summary>
public interface IAnimatable
{
}
