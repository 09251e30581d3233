/// <summary>
/// Three sync scopes, ALL, SETTINGS and USER, with the values 0, 1 and 2.
/// </summary>
public enum SyncType
{
	ALL,
	SETTINGS,
	USER
}
