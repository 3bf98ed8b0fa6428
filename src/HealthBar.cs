/*
 * Fills the enemyHealth image to the given fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

	public Image enemyHealth;

	public void ReportHealth(float healthPercentage)
	{
		enemyHealth.fillAmount = healthPercentage;
	}
}
