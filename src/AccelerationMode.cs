/// <summary>
/// Declares no members, so only its default value of zero exists.
/// </summary>
public enum AccelerationMode
{
}
