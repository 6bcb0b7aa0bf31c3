/// <summary>
/// Three modes valued 0 to 2; Register is the default.
/// </summary>
public enum RegisterOrBackPw
{
    Register,
    BackPw,
    no
}
