using UnityEngine;

/// <summary>
/// Charges: from the attack clip's event until the clip ends, the unicorn runs at the baby holding a
/// charge collider, which it removes when the charge ends.
/// </summary>
public class Unicorn : Enemy
{
    public GameObject chargeColliderTemplate;
    public float chargeSpeed;

    private GameObject chargeCollider;
    private Vector3 chargeDirection;

    public override void OnFirstAnimationEvent()
    {
        chargeDirection = player.transform.position - transform.position;
        chargeDirection.y = 0;
        chargeDirection = chargeDirection.normalized;
        chargeCollider = (GameObject)Instantiate(chargeColliderTemplate, transform.position, transform.rotation);
        chargeCollider.transform.SetParent(transform);
        chargeCollider.GetComponent<UnicornChargeCollider>().attackFactor = DamageFactor;
    }

    public override void AttackPlayer()
    {
        base.AttackPlayer();
        if (chargeCollider == null)
        {
            return;
        }
        if (currentState == EnemyState.ATTACK_PLAYER)
        {
            rb.velocity = chargeDirection * chargeSpeed;
        }
        else
        {
            Destroy(chargeCollider);
            chargeCollider = null;
        }
    }
}
