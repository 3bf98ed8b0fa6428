/*
 * Refreshes all rows by calling UpdateSelection on each entry of costumes.
 */
using UnityEngine;

public class CostumeSelectionMenu : MonoBehaviour
{
  public CostumeSelection[] costumes;
  public void UpdateSelections ()
  {
    foreach (var costume in costumes)
    {
      costume.UpdateSelection ();
    }
  }
}
