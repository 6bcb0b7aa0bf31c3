/// <summary>
/// Two values; Auto is 0 and so the default, No is 1.
/// </summary>
public enum Login
{
    Auto,
    No
}
