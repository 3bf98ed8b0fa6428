using UnityEngine;

/// <summary>
/// A burst of coins flung up from this object's position; each coin removes itself after a while.
/// </summary>
public class CoinSpawner : MonoBehaviour
{
	public GameObject coin;
	public int numberOfCoins = 10;

	public void StartSpawn()
	{
		for (int i = 0; i < numberOfCoins; i++)
		{
			GameObject inst = (GameObject)Instantiate(coin, transform.position, Quaternion.identity);
			inst.GetComponent<Rigidbody>().AddForce(Random.Range(-3f, 3f), 5, Random.Range(-3f, 3f), ForceMode.VelocityChange);
			inst.GetComponent<Coin>().AutoKill();
		}
	}
}
