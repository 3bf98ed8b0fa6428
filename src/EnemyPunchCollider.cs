using UnityEngine;

public class EnemyPunchCollider : MonoBehaviour
{
    /// <summary>
    /// Short-lived hitbox lasting about 0.1 seconds.
    /// </summary>
    float time;
    bool isDead;
    public float attackFactor;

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
        if(time <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !isDead)
        {
            // Set before damage so one punch hits only once, even if the trigger fires again.
            isDead = true;
            var attackPower = (int)(LevelSystem.GetBaseEnemyAttackPower() * attackFactor);
            other.gameObject.GetComponent<Player>().ApplyDamage(attackPower);
        }
    }
}
