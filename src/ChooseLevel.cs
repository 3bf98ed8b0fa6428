using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-select panel; closing it only deactivates this object, so whatever menu lies beneath stays
/// as it was.
/// </summary>
public class ChooseLevel : MonoBehaviour
{
  // Start is called before the first frame update
  void Start ()
  {
  }

  // Update is called once per frame
  void Update ()
  {
  }

  public void BackToMainMenu ()
  {
    gameObject.SetActive (false);
  }
}
