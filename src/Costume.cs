/// <summary>
/// One outfit's flags, one per piece; PlayerData keeps them in arrays and fills the elements in place.
/// </summary>
public struct Costume
{
	public string Name;
	public bool Head;
	public bool Torso;
	public bool Hands;
	public bool Diaper;
	public bool Feet;
}
