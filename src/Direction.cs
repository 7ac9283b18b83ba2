/// <summary>
/// Two values that tell forward apart from backward, with FORWARD as the default.
/// </summary>
public enum Direction
{
    FORWARD,
    BACKWARD
}
