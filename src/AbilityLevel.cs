/// <summary>
/// One step of the ability schedule: the ability gains a level at this player level.
/// </summary>
public struct AbilityLevel
{
	public AbilityID ability;
	public int level;
}
