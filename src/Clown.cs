using UnityEngine;

/// <summary>
/// Strikes with a hit box that knocks the baby away from the clown and up into the air.
/// </summary>
public class Clown : Enemy
{
    public GameObject attackColliderTemplate;

    public override void OnFirstAnimationEvent()
    {
        GameObject attack = (GameObject)Instantiate(attackColliderTemplate, transform.position + transform.forward, transform.rotation);
        ClownAttackCollider hit = attack.GetComponent<ClownAttackCollider>();
        hit.attackFactor = DamageFactor;
        hit.knockbackDirection = (player.transform.position - transform.position).normalized;
    }
}
