/// <summary>
/// NOSTART is -1, so the default value is SHOWRESULT (0), not NOSTART.
/// </summary>
public enum LotteryStatusEnum
{
    NOSTART = -1,
    SHOWRESULT = 0,
    PUSHBOARD = 1
}
