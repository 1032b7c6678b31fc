/// <summary>
/// The four screen directions, plus None for when no direction is given.
/// </summary>
public enum Direction
{
    Up, Down, Left, Right, None
}
