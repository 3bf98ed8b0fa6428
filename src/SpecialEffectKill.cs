/*
 * Destroys its own object DeathTime seconds after it starts.
 */
using UnityEngine;

public class SpecialEffectKill : MonoBehaviour
{
	public float DeathTime;
	void Start()
	{
		Destroy(gameObject, DeathTime);
	}
}
