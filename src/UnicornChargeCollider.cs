/*
 * Strikes the first Player-tagged collider it touches, once, for base attack power times
 * attackFactor, truncated. It has no timer and never destroys itself.
 */
using UnityEngine;

public class UnicornChargeCollider : MonoBehaviour
{
    bool isDead;
    public float attackFactor;

    // Start is called before the first frame update
    void Start()
    {
        isDead = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !isDead)
        {
            isDead = true;
            var attackPower = (int)(LevelSystem.GetBaseEnemyAttackPower() * attackFactor);
            other.gameObject.GetComponent<Player>().ApplyDamage(attackPower);
        }
    }
}
