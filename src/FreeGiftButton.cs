/*
 * Pulses the gift icon between black and green while the free gift is ready, otherwise holds it
 * black.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeGiftButton : MonoBehaviour
{
  public Image giftImage;
  void Update ()
  {
    if (DateTime.Now.Ticks > long.Parse (PlayerData.FreeGiftNextTicks))
    {
      Color color = new Color (50f / 254f, 227f / 254f, 50f / 254f);
      // The sine is mapped from -1..1 onto 0..1, giving one pulse about every 1.57 seconds.
      giftImage.color = Color.Lerp (Color.black, color, (Mathf.Sin (Time.time * 4) + 1) / 2);
    }
    else
    {
      giftImage.color = Color.black;
    }
  }
}
