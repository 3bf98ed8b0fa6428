/*
 * Base enemy: InitEnemy must run first, since it sets rb, animController, player and healthBar.
 * Each physics step ticks stun and damage over time, moves the health bar, then runs the seek,
 * attack and retreat cycle. When Health reaches zero, KillEnemy grants coins, challenge progress
 * and XP, saves PlayerData and removes the body three seconds later. Globals.NumEnemiesAlive goes
 * up in InitEnemy and down once, either in KillEnemy or in PoofEnemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemyType type;
    protected EnemyState currentState;

    protected GameObject player;

    /// <summary>
    /// Health is a float so that damage over time can remove fractions. Health / FullHealth is then
    /// a float division: 37.5 / 50 gives 0.75.
    /// </summary>
    protected float Health;
    protected int FullHealth;

    protected int BaseDamage;

    public string Name;
    public bool IsBoss;

    public float force;
    public float maxSpeed;
    public float attackRange;

    public float HealthFactor;
    public float DamageFactor;

    protected Vector3 retreatDirection;
    protected float retreatTime;
    protected float retreatTimeLeft;

    public float XPFactor;


    protected Rigidbody rb;
    protected Animator animController;

    protected bool IsDead;

    /// <summary>
    /// Keeps falling below zero every step once a stun ends; IsStunned only checks whether it is
    /// above zero.
    /// </summary>
    protected float stunTimeLeft;

    protected float DOTTimeLeft;
    protected float DOT_DPS;

    public GameObject shadowProjector;

    public GameObject SpawnEffect;

    public GameObject PoofEffect;

    /// <summary>
    /// A percentage where values over 100 give extra rolls. For 250, SpawnCoin rolls at 250, 150
    /// and 50, so two coins are certain and a third has about a 50% chance.
    /// </summary>
    public float SpawnCoinChance;

    public GameObject Coin;

    public GameObject HealthBarTemplate;
    public GameObject HealthBarPosition;
    EnemyHealthBar healthBar;

    public SkinnedMeshRenderer meshRenderer;
    public SkinnedMeshRenderer meshRenderer2;

    public float SpawnChance;

    public virtual void InitEnemy(GameObject player)
    {
        currentState = EnemyState.SEEK_PLAYER;
        rb = GetComponent<Rigidbody>();
        animController = GetComponent<Animator>();
        this.player = player;
        IsDead = false;
        retreatTime = 1f;

        Globals.NumEnemiesAlive++;

        // Truncated to a whole number, so FullHealth matches Health at the start. For example, 100
        // × 1.5 gives 150.
        Health = (int)(LevelSystem.GetEnemyHealth() * LevelSystem.GetEnemyHealthFactor(type));
        FullHealth = (int)Health;
        // These overwrite whatever values were set in the inspector.
        DamageFactor = LevelSystem.GetEnemyAttackFactor(type);
        XPFactor = LevelSystem.GetEnemyXPFactor(type);

        var spawnEffect = Instantiate(SpawnEffect);
        spawnEffect.transform.SetParent(transform);
        spawnEffect.transform.localPosition = Vector3.zero;

        var healthbarGO = Instantiate(HealthBarTemplate);
        healthBar = healthbarGO.GetComponent<EnemyHealthBar>();
        // The bar sits under a shared container, not under the enemy. UpdateEnemyHealthBar
        // therefore has to reposition it every step, and it must be destroyed separately.
        healthBar.gameObject.transform.SetParent(Globals.EnemyHealthContainer.transform);
        healthBar.gameObject.transform.position = HealthBarPosition.transform.position;
    }

    /// <summary>
    /// Each physics step while alive: the timers, the health bar, then the current state's
    /// behaviour unless stunned.
    /// </summary>
    void FixedUpdate()
    {
        if (IsDead)
            return;
        UpdateBase();
        UpdateEnemyHealthBar();
        // Checked again because damage over time in UpdateBase can kill the enemy during this same
        // step.
        if (IsDead || IsStunned())
            return;
        switch (currentState)
        {
            case EnemyState.SEEK_PLAYER:
                SeekPlayer();
                break;
            case EnemyState.ATTACK_PLAYER:
                AttackPlayer();
                break;
            case EnemyState.RETREAT:
                Retreat();
                break;
        }
    }

    /// <summary>
    /// Runs at the player; within attackRange it stops and plays its attack clip, whose animation
    /// event strikes.
    /// </summary>
    public virtual void SeekPlayer()
    {
        Vector3 toPlayer = player.transform.position - transform.position;
        // Height is ignored, so range and facing only look at the ground plane.
        toPlayer.y = 0;
        if (toPlayer.magnitude <= attackRange)
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            currentState = EnemyState.ATTACK_PLAYER;
            animController.Play("Attack", -1, 0);
            return;
        }
        Push(toPlayer);
    }

    /// <summary>
    /// The attack lasts while its clip plays; then the enemy backs away for retreatTime.
    /// </summary>
    public virtual void AttackPlayer()
    {
        // retreatDirection is captured at the moment the clip ends and stays fixed for the whole
        // retreat.
        if (animController.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack")
        {
            retreatDirection = transform.position - player.transform.position;
            retreatDirection.y = 0;
            retreatTimeLeft = retreatTime;
            currentState = EnemyState.RETREAT;
        }
    }

    public virtual void Retreat()
    {
        // Time.deltaTime here is the fixed step, so the retreat lasts retreatTime, which InitEnemy
        // sets to 1 s.
        retreatTimeLeft -= Time.deltaTime;
        if (retreatTimeLeft <= 0)
        {
            currentState = EnemyState.SEEK_PLAYER;
            return;
        }
        Push(retreatDirection);
    }

    /// <summary>
    /// Faces the direction and pushes with force; only horizontal speed is capped at maxSpeed.
    /// </summary>
    protected void Push(Vector3 direction)
    {
        rb.rotation = Quaternion.LookRotation(direction);
        rb.AddForce(direction.normalized * force, ForceMode.Impulse);
        // Example: with velocity (6,-2,8) and maxSpeed 5, the horizontal speed of 10 is scaled to
        // (3,4), giving (3,-2,4).
        Vector2 velocity = new Vector2(rb.velocity.x, rb.velocity.z);
        if (velocity.magnitude > maxSpeed)
        {
            velocity = velocity.normalized * maxSpeed;
            rb.velocity = new Vector3(velocity.x, rb.velocity.y, velocity.y);
        }
    }

    /// <summary>
    /// Called by animation events; these do nothing here and can be overridden per enemy.
    /// </summary>
    public virtual void OnFirstAnimationEvent()
    {

    }
    public virtual void OnSecondAnimationEvent()
    {

    }

    public void UpdateEnemyHealthBar()
    {
        if (!IsDead)
        {
            healthBar.gameObject.transform.position = HealthBarPosition.transform.position;
            healthBar.ReportEnemyHealth(Health / FullHealth);
        }
    }

    /// <summary>
    /// Damage doubles while Globals.IsHavingTantrum is set. Health is clamped at zero, and a lethal
    /// hit unlocks the body's constraints and applies the given impulse. Later hits still push the
    /// body, but KillEnemy's guard stops the rewards from repeating.
    /// </summary>
    public virtual void ApplyDamage(float damage, Vector3 direction)
    {
        if (Globals.IsHavingTantrum)
        {
            damage *= 2;
        }

        Health -= damage;
        if (Health < 0)
            Health = 0;
        if(Health == 0)
        {
            rb.constraints = RigidbodyConstraints.None;
            if(Random.value > 0.8f)
            {
                // 20% of lethal hits add lift equal to the push length: (3,0,4) becomes (3,5,4).
                direction.y = direction.magnitude;
            }
            rb.AddForce(direction, ForceMode.Impulse);
            KillEnemy();
        }
    }

    /// <summary>
    /// The rate is replaced, but the time adds up. For example, 2 s at 10 followed by 3 s at 4
    /// leaves 5 s at 4 DPS.
    /// </summary>
    public void ApplyDOT(float DPS, float DOTTime)
    {
        DOT_DPS = DPS;
        DOTTimeLeft += DOTTime;
    }

    /// <summary>
    /// Holds the enemy and its animation still until the stun runs out.
    /// </summary>
    public virtual void Stun(float stunTime)
    {
        // This replaces the remaining stun rather than adding to it, so a shorter stun can cut a
        // longer one short.
        stunTimeLeft = stunTime;
        rb.velocity = Vector3.zero;
        animController.speed = 0;
    }

    public virtual void UnStun()
    {
        animController.speed = 1;
    }

    public bool IsStunned()
    {
        return stunTimeLeft > 0;
    }

    public void UpdateBase()
    {
        if (IsDead)
            return;
        stunTimeLeft -= Time.deltaTime;
        if(stunTimeLeft <= 0)
        {
            // This runs on every step without a stun, which keeps the animator speed at 1.
            UnStun();
        }

        float damage = 0;
        // With a frame or less of DOT left, only the remaining fraction is dealt, so total
        // damage equals DPS times duration.
        if (DOTTimeLeft > Time.deltaTime)
        {
            damage = Time.deltaTime * DOT_DPS;
            DOTTimeLeft -= Time.deltaTime;
        }
        else if (DOTTimeLeft <= Time.deltaTime && DOTTimeLeft > 0)
        {
            damage = DOTTimeLeft * DOT_DPS;
            DOTTimeLeft = 0;
        }

        if(damage > 0)
        {
            // This random push only has an effect if the tick is lethal.
            Vector3 dir = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f));
            ApplyDamage(damage, dir);
        }
    }

    public virtual void KillEnemy()
    {
        // Ensures the rewards and the alive-count decrement happen only once.
        if (IsDead)
            return;
        SpawnCoin();
        Destroy(shadowProjector);
        rb.constraints = RigidbodyConstraints.None;
        IsDead = true;
        stunTimeLeft = 0;
        // Using material rather than sharedMaterial changes only this enemy's copy.
        meshRenderer.material.SetColor("_EmissionColor", Color.black);

        if(meshRenderer2 != null)
        {
            meshRenderer2.material.SetColor("_EmissionColor", Color.black);
        }

        animController.speed = 0;
        Globals.NumEnemiesAlive--;
        // The body lies still for three seconds before DeathEffect puffs it away.
        Invoke("DeathEffect", 3);

        // A boss counts as five kills, both for the gameplay manager and for Challenge1, which is
        // capped at its maximum.
        if (IsBoss)
        {
            Globals.gameplayManager.ReportEnemyKilled();
            Globals.gameplayManager.ReportEnemyKilled();
            Globals.gameplayManager.ReportEnemyKilled();
            Globals.gameplayManager.ReportEnemyKilled();
            Globals.gameplayManager.ReportEnemyKilled();

            PlayerData.Challenge1CurrentCount += 5;
            if (PlayerData.Challenge1CurrentCount > PlayerData.Challenge1MaxCount)
            {
                PlayerData.Challenge1CurrentCount = PlayerData.Challenge1MaxCount;
            }
        }
        else
        {
            Globals.gameplayManager.ReportEnemyKilled();
            PlayerData.Challenge1CurrentCount++;
            if (PlayerData.Challenge1CurrentCount > PlayerData.Challenge1MaxCount)
            {
                PlayerData.Challenge1CurrentCount = PlayerData.Challenge1MaxCount;
            }
        }

        // Challenge2 counts kills of its chosen type, with a boss of that family worth 5. For a
        // CLOWN challenge, a CLOWN kill adds 1 and a CLOWN_BOSS kill adds 5. For a CRAWLER
        // challenge, the BEAR_BOSS is the one worth 5.
        if ((int)type == PlayerData.Challenge2EnemyType && PlayerData.Challenge2EnemyType == (int)EnemyType.CRAWLER)
        {
            PlayerData.Challenge2CurrentCount++;
        }
        if(type == EnemyType.BEAR_BOSS && PlayerData.Challenge2EnemyType == (int)EnemyType.CRAWLER)
        {
            PlayerData.Challenge2CurrentCount += 5;
        }

        if (type == EnemyType.UNICORN && PlayerData.Challenge2EnemyType == (int)EnemyType.UNICORN)
        {
            PlayerData.Challenge2CurrentCount++;
        }
        if (type == EnemyType.UNICORN_BOSS && PlayerData.Challenge2EnemyType == (int)EnemyType.UNICORN)
        {
            PlayerData.Challenge2CurrentCount += 5;
        }

        if (type == EnemyType.CLOWN && PlayerData.Challenge2EnemyType == (int)EnemyType.CLOWN)
        {
            PlayerData.Challenge2CurrentCount++;
        }
        if (type == EnemyType.CLOWN_BOSS && PlayerData.Challenge2EnemyType == (int)EnemyType.CLOWN)
        {
            PlayerData.Challenge2CurrentCount += 5;
        }

        if (PlayerData.Challenge2CurrentCount > PlayerData.Challenge2MaxCount)
        {
            PlayerData.Challenge2CurrentCount = PlayerData.Challenge2MaxCount;
        }

        // The XP awarded is base XP times XPFactor, truncated to an int.
        LevelSystem.AddXP((int)(LevelSystem.GetBaseEnemyXP() * XPFactor));

        PlayerData.Save();
        // The bar is destroyed here, which is why UpdateEnemyHealthBar and RemoveEnemy check
        // IsDead first.
        Destroy(healthBar.gameObject);
    }

    public void SpawnCoin()
    {
        var c = SpawnCoinChance;
        while (c > 0)
        {
            if (Random.Range(0f, 100f) <= c)
            {
                var inst = Instantiate(Coin);
                inst.transform.SetParent(Globals.levelContainer.transform);
                inst.transform.position = transform.position + new Vector3(0, 1, 0);
                // The coin appears 1 unit up and is tossed upward at 5 with random horizontal
                // speed in ±3.
                inst.GetComponent<Rigidbody>().AddForce(Random.Range(-3f, 3f), 5, Random.Range(-3f, 3f), ForceMode.VelocityChange);
            }
            c -= 100;
        }
    }

    public void DeathEffect()
    {
        Instantiate(PoofEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    /// <summary>
    /// This only destroys the bar of a living enemy; it leaves the enemy object and the alive count
    /// alone.
    /// </summary>
    public void RemoveEnemy()
    {
        if(!IsDead)
            Destroy(healthBar.gameObject);
    }

    public virtual void PoofEnemy()
    {
        if(!IsDead)
        {
            Destroy(healthBar.gameObject);
            // An enemy that already died was taken off the count by KillEnemy.
            Globals.NumEnemiesAlive--;
        }
        Instantiate(PoofEffect, transform.position, Quaternion.identity);
        // This stops FixedUpdate from working until the object is actually destroyed at the end of
        // the frame.
        IsDead = true;
        Destroy(gameObject);
    }
}
