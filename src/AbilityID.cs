/// <summary>
/// A fresh save's ability slots hold 0, 1 and -1, so PUNCH and KICK keep these numbers.
/// </summary>
public enum AbilityID
{
	PUNCH = 0,
	KICK = 1,
	DIAPER_SMASH,
	HEAD_BUTT,
	STINKY_DIAPER,
	TEMPER_TANTRUM
}
