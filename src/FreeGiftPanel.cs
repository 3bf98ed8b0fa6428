/*
 * Each frame, shows the gift's coin amount and enables collection once the current time passes
 * PlayerData.FreeGiftNextTicks. Until then it disables the button and shows the time left.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeGiftPanel : MonoBehaviour
{
  public Text text;
  public Button button;
  public Text buttonText;
  void Update ()
  {
    if (DateTime.Now.Ticks > long.Parse (PlayerData.FreeGiftNextTicks))
    {
      button.interactable = true;
      text.text = "Collect <color=#32E332FF>" + PlayerData.FreeGiftNumCoins + "</color> coins!";
      Color color = new Color (50f / 254f, 227f / 254f, 50f / 254f);
      buttonText.color = color;
    }
    else
    {
      button.interactable = false;
      long ticksRemaining = long.Parse (PlayerData.FreeGiftNextTicks) - DateTime.Now.Ticks;
      // Hours are total and not wrapped at 24, while minutes are the remainder, e.g. 90 minutes
      // left gives "1:30".
      long hoursRemaining = ticksRemaining / TimeSpan.TicksPerHour;
      long minutesRemaining = ticksRemaining / TimeSpan.TicksPerMinute % 60;
      // Pads single-digit minutes, so 5 minutes left shows "0:05".
      if (minutesRemaining < 10)
      {
        text.text = "Ready in <color=#32E332FF>" + hoursRemaining + ":0" + minutesRemaining + "</color>";
      }
      else
      {
        text.text = "Ready in <color=#32E332FF>" + hoursRemaining + ":" + minutesRemaining + "</color>";
      }
      buttonText.color = Color.black;
    }
  }
}
