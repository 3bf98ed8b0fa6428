/*
 * Shows enemy health by moving the enemyHealth rect's right anchor to the reported fraction of its
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour {

	public GameObject enemyHealth;

	public void ReportEnemyHealth(float healthPercentage)
	{
		Vector2 newMax = (enemyHealth.transform as RectTransform).anchorMax;
		newMax.x = healthPercentage;
		(enemyHealth.transform as RectTransform).anchorMax = newMax;
	}
}
