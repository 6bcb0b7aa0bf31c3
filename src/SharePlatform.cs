/// <summary>
/// Four values numbered 0 to 3; live, the first, is the default.
/// </summary>
public enum SharePlatform
{
    live,
    Lottery,
    hut,
    no
}
