/*
 * Spins a coin every frame and sets its pick-up trigger object active once a second has passed.
 * When an object tagged Player touches the trigger, it plays the coin sound, reports to the
 * gameplay manager and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	public GameObject collisionObject;
	public AudioClip coinSound;

	private float RotationSpeed = 100f;
	private float CollisionTimeElapsed;
	public bool isCollected;

	void Start()
	{
		isCollected = false;
	}

	public void AutoKill() {
		Destroy(gameObject, 2.5f);
	}

	void Update()
	{
		CollisionTimeElapsed += Time.deltaTime;

		if (CollisionTimeElapsed > 1f) {
			collisionObject.SetActive(true);
		}

		transform.Rotate(Vector3.forward * Time.deltaTime * -RotationSpeed);
	}
		

	/// <summary>
	/// The pick-up trigger (collisionObject) touching the baby collects the coin, once.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && !isCollected)
		{
			// Set first so a second trigger contact before the deferred Destroy doesn't count the
			// coin twice.
			isCollected = true;
			CollectCoin();
			Globals.gameplayManager.ReportCoinCollected();
			Destroy(gameObject);
		}
	}

	public void CollectCoin() {
		AudioSource.PlayClipAtPoint(coinSound, transform.position, 0.5f);
	}
}
