/// <summary>
/// Names one outfit piece, in the order of Costume's flags.
/// </summary>
public enum CostumePiece
{
	HEAD,
	TORSO,
	HANDS,
	DIAPER,
	FEET
}
