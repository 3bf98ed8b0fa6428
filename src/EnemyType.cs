/// <summary>
/// The crawler is the teddybear: the specific-enemy challenge rolls 0 to 2 for the three families.
/// </summary>
public enum EnemyType
{
	CRAWLER = 0,
	UNICORN,
	CLOWN,
	BEAR_BOSS,
	UNICORN_BOSS,
	CLOWN_BOSS,
	TEDDYBEAR = CRAWLER
}
