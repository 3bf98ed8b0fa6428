/// <summary>
/// The element type of Player's equipped-items list, which nothing fills yet.
/// </summary>
public class EquippableItem
{
}
