/*
 * Draws one outfit's row in a costume menu and equips its pieces. UpdateSelection goes through
 * each body slot whose Image is assigned. An owned piece gets an enabled button and a check badge.
 * A piece that isn't owned gets a disabled button and a shop badge. An owned piece is tinted green
 * when PlayerData already wears this outfit in that slot. Each Equip method changes one PlayerData
 * slot and asks Globals.menuBaby to reset that piece. It then redraws every row through
 * costumeMenu and saves. The "Default" outfit skips the ownership check for head and diaper in
 * UpdateSelection, and in all five Equip methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeSelection : MonoBehaviour
{
  /// <summary>
  /// Compared against the PlayerData slot strings and passed to GetCostumePiece; the value
  /// "Default" is treated as owned where the code checks for it.
  /// </summary>
  public string CostumeName;

  /// <summary>
  /// Slot images: leaving one unassigned makes UpdateSelection skip that slot entirely, including
  /// its check and shop badges.
  /// </summary>
  public Image Head;
  public Image Torso;
  public Image Hands;
  public Image Diaper;
  public Image Feet;

  public Text HeadText;
  public Text TorsoText;
  public Text HandsText;
  public Text DiaperText;
  public Text FeetText;

  /// <summary>
  /// Shown only when the piece is owned.
  /// </summary>
  public Image HeadCheck;
  public Image TorsoCheck;
  public Image HandsCheck;
  public Image DiaperCheck;
  public Image FeetCheck;

  /// <summary>
  /// Shown only when the piece isn't owned; ShowPurchasePanel is the purchase entry point for them.
  /// </summary>
  public Image HeadShop;
  public Image TorsoShop;
  public Image HandsShop;
  public Image DiaperShop;
  public Image FeetShop;

  public PurchaseCostumePanel purchasePanel;
  public CostumeSelectionMenu costumeMenu;
  /// <summary>
  /// Rows don't track their own state, so this is rerun for all rows after any equip change; that
  /// is how the row that lost a slot drops its green tint.
  /// </summary>
  public void UpdateSelection ()
  {
    if (Head != null)
    {
      // The default head is always selectable, and its shop and check badges are left as set in
      // the scene.
      if (CostumeName == "Default")
      {
        Head.GetComponent<Button> ().interactable = true;
        if (PlayerData.Head == CostumeName)
        {
          Head.color = Color.green;
        }
        else
        {
          Head.color = Color.white;
        }
      }
      else if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.HEAD))
      {
        Head.GetComponent<Button> ().interactable = true;
        HeadShop.gameObject.SetActive (false);
        HeadCheck.gameObject.SetActive (true);
        if (PlayerData.Head == CostumeName)
        {
          Head.color = Color.green;
        }
        else
        {
          Head.color = Color.white;
        }
      }
      else
      {
        // Locked pieces keep their current tint, since only the color of owned pieces is set.
        Head.GetComponent<Button> ().interactable = false;
        HeadShop.gameObject.SetActive (true);
        HeadCheck.gameObject.SetActive (false);
      }
    }
    // Torso, hands and feet have no "Default" branch here, so even the default outfit's pieces
    // need GetCostumePiece to return true.
    if (Torso != null)
    {
      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.TORSO))
      {
        Torso.GetComponent<Button> ().interactable = true;
        TorsoShop.gameObject.SetActive (false);
        TorsoCheck.gameObject.SetActive (true);
        if (PlayerData.Torso == CostumeName)
        {
          Torso.color = Color.green;
        }
        else
        {
          Torso.color = Color.white;
        }
      }
      else
      {
        Torso.GetComponent<Button> ().interactable = false;
        TorsoShop.gameObject.SetActive (true);
        TorsoCheck.gameObject.SetActive (false);
      }
    }
    if (Hands != null)
    {
      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.HANDS))
      {
        Hands.GetComponent<Button> ().interactable = true;
        HandsShop.gameObject.SetActive (false);
        HandsCheck.gameObject.SetActive (true);
        if (PlayerData.Hands == CostumeName)
        {
          Hands.color = Color.green;
        }
        else
        {
          Hands.color = Color.white;
        }
      }
      else
      {
        Hands.GetComponent<Button> ().interactable = false;
        HandsShop.gameObject.SetActive (true);
        HandsCheck.gameObject.SetActive (false);
      }
    }
    if (Diaper != null)
    {
      if (CostumeName == "Default")
      {
        Diaper.GetComponent<Button> ().interactable = true;
        if (PlayerData.Diaper == CostumeName)
        {
          Diaper.color = Color.green;
        }
        else
        {
          Diaper.color = Color.white;
        }
      }
      else if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.DIAPER))
      {
        Diaper.GetComponent<Button> ().interactable = true;
        DiaperShop.gameObject.SetActive (false);
        DiaperCheck.gameObject.SetActive (true);
        if (PlayerData.Diaper == CostumeName)
        {
          Diaper.color = Color.green;
        }
        else
        {
          Diaper.color = Color.white;
        }
      }
      else
      {
        Diaper.GetComponent<Button> ().interactable = false;
        DiaperShop.gameObject.SetActive (true);
        DiaperCheck.gameObject.SetActive (false);
      }
    }
    if (Feet != null)
    {
      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.FEET))
      {
        Feet.GetComponent<Button> ().interactable = true;
        FeetShop.gameObject.SetActive (false);
        FeetCheck.gameObject.SetActive (true);
        if (PlayerData.Feet == CostumeName)
        {
          Feet.color = Color.green;
        }
        else
        {
          Feet.color = Color.white;
        }
      }
      else
      {
        Feet.GetComponent<Button> ().interactable = false;
        FeetShop.gameObject.SetActive (true);
        FeetCheck.gameObject.SetActive (false);
      }
    }
  }
  /// <summary>
  /// Acts as a toggle. Clicking the worn head clears the slot to an empty string. Any other click
  /// equips the head if it is owned or belongs to the default outfit. A locked piece leaves
  /// everything unchanged and skips the save.
  /// </summary>
  public void EquipHead ()
  {
    if (PlayerData.Head == CostumeName)
    {
      PlayerData.Head = string.Empty;
      Globals.menuBaby.ResetCostumePiece ("Head");
      // Redraws every row, because the outfit that previously held this slot must lose its green
      // tint too.
      costumeMenu.UpdateSelections ();
      PlayerData.Save ();
    }
    else
    {
      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.HEAD) || CostumeName == "Default")
      {
        PlayerData.Head = CostumeName;
        Globals.menuBaby.ResetCostumePiece ("Head");
        costumeMenu.UpdateSelections ();
        PlayerData.Save ();
      }
    }
  }

  public void EquipTorso ()
  {
    if (PlayerData.Torso == CostumeName)
    {
      PlayerData.Torso = string.Empty;
      Globals.menuBaby.ResetCostumePiece ("Torso");
      costumeMenu.UpdateSelections ();
      PlayerData.Save ();
    }
    else
    {
      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.TORSO) || CostumeName == "Default")
      {
        PlayerData.Torso = CostumeName;
        Globals.menuBaby.ResetCostumePiece ("Torso");
        costumeMenu.UpdateSelections ();
        PlayerData.Save ();
      }
    }
  }

  public void EquipHands ()
  {
    if (PlayerData.Hands == CostumeName)
    {
      PlayerData.Hands = string.Empty;
      Globals.menuBaby.ResetCostumePiece ("Hands");
      costumeMenu.UpdateSelections ();
      PlayerData.Save ();
    }
    else
    {

      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.HANDS) || CostumeName == "Default")
      {
        PlayerData.Hands = CostumeName;
        Globals.menuBaby.ResetCostumePiece ("Hands");
        costumeMenu.UpdateSelections ();
        PlayerData.Save ();
      }
    }
  }

  /// <summary>
  /// Unlike the other slots, taking the diaper off falls back to "Default" rather than an empty
  /// string. Clicking the worn default diaper therefore sets the same value again.
  /// </summary>
  public void EquipDiaper ()
  {
    if (PlayerData.Diaper == CostumeName)
    {
      PlayerData.Diaper = "Default";
      Globals.menuBaby.ResetCostumePiece ("Diaper");
      costumeMenu.UpdateSelections ();
      PlayerData.Save ();
    }
    else
    {

      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.DIAPER) || CostumeName == "Default")
      {
        PlayerData.Diaper = CostumeName;
        Globals.menuBaby.ResetCostumePiece ("Diaper");
        costumeMenu.UpdateSelections ();
        PlayerData.Save ();
      }
    }
  }

  public void EquipFeet ()
  {
    if (PlayerData.Feet == CostumeName)
    {
      PlayerData.Feet = string.Empty;
      Globals.menuBaby.ResetCostumePiece ("Feet");
      costumeMenu.UpdateSelections ();
      PlayerData.Save ();
    }
    else
    {

      if (PlayerData.GetCostumePiece (CostumeName, CostumePiece.FEET) || CostumeName == "Default")
      {
        PlayerData.Feet = CostumeName;
        Globals.menuBaby.ResetCostumePiece ("Feet");
        costumeMenu.UpdateSelections ();
        PlayerData.Save ();
      }
    }
  }
  /// <summary>
  /// Called by a piece's shop badge, with the piece's number, to offer that piece of this outfit.
  /// </summary>
  public void ShowPurchasePanel (int piece)
  {
    // The int is cast to CostumePiece and its enum name is sent as the label, e.g. the value of
    // CostumePiece.FEET gives "FEET".
    purchasePanel.Show (CostumeName, ((CostumePiece)piece).ToString (), (CostumePiece)piece);
  }
}
