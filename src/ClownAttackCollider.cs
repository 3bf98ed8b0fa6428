/*
 * A brief hit volume that destroys itself about 0.1 s after Start. It strikes the first
 * Player-tagged collider it touches, and only that one. The hit deals base enemy attack power
 * times attackFactor, truncated to int, and launches the player into the air.
 */
using UnityEngine;

public class ClownAttackCollider : MonoBehaviour
{
    float time;
    bool isDead;
    public float attackFactor;
    public Vector3 knockbackDirection;

    // Start is called before the first frame update
    void Start()
    {
        time = 0.1f;
        isDead = false;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !isDead)
        {
            isDead = true;
            var attackPower = (int)(LevelSystem.GetBaseEnemyAttackPower() * attackFactor);
            other.gameObject.GetComponent<Player>().ApplyDamage(attackPower);
            other.gameObject.GetComponent<Player>().IsOnGround = false;
            other.gameObject.GetComponent<Player>().TimeInAirLeft = 1f;
            // y is forced to 1 so the impulse always lifts. For example, knockbackDirection
            // (1,0,0) gives an impulse of (7,7,0).
            knockbackDirection.y = 1;
            other.gameObject.GetComponent<Rigidbody>().AddForce(knockbackDirection * 7, ForceMode.Impulse);
        }
    }
}
