using UnityEngine;

/// <summary>
/// Punches: the attack clip's event throws a short-lived punch in front of the bear.
/// </summary>
public class Teddybear : Enemy
{
    public override void OnFirstAnimationEvent()
    {
        GameObject punch = (GameObject)Instantiate(Globals.enemyPunchCollider, transform.position + transform.forward, transform.rotation);
        punch.GetComponent<EnemyPunchCollider>().attackFactor = DamageFactor;
    }
}
