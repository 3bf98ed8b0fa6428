/// <summary>
/// States of an enemy; Unicorn charges only in ATTACK_PLAYER.
/// </summary>
public enum EnemyState
{
	SEEK_PLAYER,
	ATTACK_PLAYER,
	RETREAT
}
