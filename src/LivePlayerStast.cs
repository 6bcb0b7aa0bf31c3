/// <summary>
/// Five states valued 0 to 4; Record, the first, is the default.
/// </summary>
public enum LivePlayerStast
{ 
    Record,
    Loading,
    Player,
    Stop,
    Error
}
