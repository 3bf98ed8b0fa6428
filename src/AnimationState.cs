/// <summary>
/// The player's own animation state; not the engine's class of the same name.
/// </summary>
public enum AnimationState
{
	IDLE
}
