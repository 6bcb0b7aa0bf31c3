/// <summary>
/// Holds the table name under which UserMeta records are stored.
/// </summary>
public static class BoxTableNames {
    public static readonly string UserMetas = "UserMetas";
}
