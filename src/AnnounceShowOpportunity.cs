/// <summary>
/// Three cases, RoleBeforeJoined, RoleAfterJoined and Other, valued 0 to 2.
/// </summary>
public enum AnnounceShowOpportunity
{
	RoleBeforeJoined,
	RoleAfterJoined,
	Other
}
