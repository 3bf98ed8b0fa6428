/*
 * Each frame, shows the current level and XP progress from LevelSystem; at the maximum level the
 * XP text is cleared and the bar is drawn full.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{

    public Text level;
    public Text XP;
    public Image XPBar;

    void Update()
    {
        level.text = LevelSystem.GetLevel().ToString();
        if (LevelSystem.GetLevel() == LevelSystem.GetMaxLevel())
        {
            XP.text = string.Empty;
            XPBar.fillAmount = 1;
            return;
        }
        int currentXP = LevelSystem.GetCurrentLevelXP();
        int maxXP = LevelSystem.GetCurrentLevelMaxXP();

        XP.text = currentXP.ToString() + "/" + maxXP.ToString();
        // The float cast keeps the fraction, so 30 of 120 fills a quarter of the bar.
        XPBar.fillAmount = (float)currentXP / maxXP;


    }


}
