/// <summary>
/// NotStart is -1, so the default value is End (0), not NotStart.
/// </summary>
public enum LotteryStatu
{
    NotStart = -1,
    End = 0,
    Going = 1
}
