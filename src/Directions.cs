/// <summary>
/// Four directions valued 0 to 3, so LEFT is the default.
/// </summary>
public enum Directions
{
    LEFT,
    RIGHT,
    UP,
    DOWN
}
