/*
 * Drives a player-controlled baby character in Unity. It covers costume pieces loaded from
 * Resources, physics movement, health, a timed tantrum mode and abilities with cooldowns. The
 * input methods only record a wish, either a direction or an ability index. Update consumes the
 * ability wish, ticks cooldowns and timers, and reports them to Globals.gameplayManager;
 * FixedUpdate applies the movement wish through the Rigidbody. InitPlayer must run first, since
 * both update loops do nothing until it sets IsInitialized and AddAbility needs the list it
 * creates. Each Ability plays its clip on every Animator in the player's list, receives animation
 * events routed by ID, and spawns short-lived trigger objects that damage, push, stun or poison
 * objects tagged Enemy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using System;

public class Player : MonoBehaviour {
	AnimationState currentAnimation;
	public float maxSpeed;
	public float force;
	private Vector3 desiredDirection;
	Rigidbody rb;

	/// <summary>
	/// StartPlayer rebuilds this list with the body's own Animator at index 0, followed by one
	/// entry per loaded costume piece. Every animation call loops over it so the pieces stay in
	/// step, and Ability.UpdateAbility reads index 0 alone to tell which clip is playing.
	/// </summary>
	public List<Animator> animControllers;

	/// <summary>
	/// Zero-based index into Abilities, set by InputAbility; -1 means no request. It differs from
	/// Ability.AbilitySlot, which AddAbility numbers from 1.
	/// </summary>
	int desiredAbility;
	private List<Ability> Abilities;
	/// <summary>
	/// The ability last started by HandleInput. Nothing here clears it when that ability ends, so
	/// new activations are gated on its IsControllingPlayerMovement flag rather than on it being
	/// null.
	/// </summary>
	private Ability ActiveAbility;
	private List<EquippableItem> EquippedItems;

	public HealthBar healthBar;

	public bool IsDead;

	GameObject Head;
	/// <summary>
	/// The torso is a material in slot 1 of playerMesh, not a child object, so it has no Animator
	/// of its own.
	/// </summary>
	Material Torso;
	GameObject Hands;
	GameObject Diaper;
	GameObject Feet;
	public AudioClip GetHitSound;

	int maxHealth;
	int health;

	bool IsInitialized;

	public GameObject levelUpEffect;
	[HideInInspector]
	public int playerLevel;

	public bool IsMenuBaby;

	//TANTRUM VARIABLES
	public bool IsHavingTantrum;
	private float TantrumTimeLeft;
	private float TantrumTime;
	public AudioClip tantrumStart;

	public bool IsOnGround;
	/// <summary>
	/// Counts down in Update; while it is above zero, OnCollisionStay will not mark the player as
	/// grounded.
	/// </summary>
	public float TimeInAirLeft;
	public Collider babyCollider;
	
	public SkinnedMeshRenderer playerMesh;

	public void StartPlayer ()
	{
		animControllers = new List<Animator>();
		animControllers.Add(GetComponent<Animator>());

		//add all the costume pieces
		if (PlayerData.Head != String.Empty)
		{
			// An empty name in PlayerData means no piece. Otherwise the prefab is loaded from
			// Costumes/<name>/Head and parented without keeping its world position, so it sits at
			// the body's origin, and its Animator joins the list.
			GameObject obj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Head + "/Head"));
			obj.transform.SetParent(gameObject.transform, false);
			animControllers.Add(obj.GetComponent<Animator>());
			Head = obj;
		}

		if (PlayerData.Diaper != String.Empty)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Diaper + "/Diaper"));
			obj.transform.SetParent(gameObject.transform, false);
			animControllers.Add(obj.GetComponent<Animator>());
			Diaper = obj;
		}

		if (PlayerData.Torso != String.Empty)
		{
			Material material = (Material)Instantiate(Resources.Load("Costumes/" + PlayerData.Torso + "/Torso"));
			// Renderer.materials hands back a copy of the array, so slot 1 is changed on the copy
			// and the whole array is assigned back. This needs the mesh to have at least two
			// material slots.
			Material[] mats = playerMesh.materials;
			mats[1] = material;
			playerMesh.materials = mats;
			Torso = material;
		}

		if (PlayerData.Hands != String.Empty)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Hands + "/Hands"));
			obj.transform.SetParent(gameObject.transform, false);
			animControllers.Add(obj.GetComponent<Animator>());
			Hands = obj;
		}

		if (PlayerData.Feet != String.Empty)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Feet + "/Feet"));
			obj.transform.SetParent(gameObject.transform, false);
			animControllers.Add(obj.GetComponent<Animator>());
			Feet = obj;
		}

		//init all animations
		foreach (Animator animController in animControllers)
		{
			animController.SetBool("IsRunning", false);
			animController.Play("StandAction");
		}
	}


	/// <summary>
	/// Restarts StandAction from time 0 on the body and on each attached piece; the torso needs no
	/// call since it is a material.
	/// </summary>
	void ResetAnimations()
	{
		GetComponent<Animator>().Play("StandAction", -1, 0);
		if (Head != null)
			Head.GetComponent<Animator>().Play("StandAction", -1, 0);
		if (Hands != null)
			Hands.GetComponent<Animator>().Play("StandAction", -1, 0);
		if (Diaper != null)
			Diaper.GetComponent<Animator>().Play("StandAction", -1, 0);
		if (Feet != null)
			Feet.GetComponent<Animator>().Play("StandAction", -1, 0);
	}

	/// <summary>
	/// Swaps one costume piece for whatever PlayerData now names for that slot. The old object and
	/// its Animator entry are removed, and a new one is loaded the same way StartPlayer does it. A
	/// slot name matching no case skips the switch and only resets the animations.
	/// </summary>
	public void ResetCostumePiece(string costumePiece)
	{
		switch (costumePiece)
		{
			case "Head":
				//destroy old head
				if (Head != null)
				{
					animControllers.Remove(Head.GetComponent<Animator>());
					Destroy(Head);
					Head = null;
				}

				if (PlayerData.Head != String.Empty)
				{
				GameObject headObj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Head + "/Head"));
				headObj.transform.SetParent(gameObject.transform, false);
				animControllers.Add(headObj.GetComponent<Animator>());
				// Starts the new piece's StandAction at the body's current normalized time on
				// layer 0, for example 0.4 through the loop; ResetAnimations at the end then
				// restarts every piece at 0.
				headObj.GetComponent<Animator>().Play("StandAction", -1, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
				Head = headObj;
				}
				break;

			case "Torso":
			if (Torso != null)
				{
					// DestroyImmediate removes the old material at once, before slot 1 is cleared
					// and possibly refilled below.
					DestroyImmediate(Torso);
					Material[] mats2 = playerMesh.materials;
					mats2[1] = null;
					playerMesh.materials = mats2;
					Torso = null;
				}

				if (PlayerData.Torso != String.Empty)
				{
				Material material = (Material)Instantiate(Resources.Load("Costumes/" + PlayerData.Torso + "/Torso"));
				Material[] mats = playerMesh.materials;
				mats[1] = material;
				playerMesh.materials = mats;
				Torso = material;
				}
				break;

			case "Hands":
			if (Hands != null)
				{
					animControllers.Remove(Hands.GetComponent<Animator>());
					Destroy(Hands);
					Hands = null;
				}

				if (PlayerData.Hands != String.Empty)
				{
				GameObject handsObj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Hands + "/Hands"));
				handsObj.transform.SetParent(gameObject.transform, false);
				animControllers.Add(handsObj.GetComponent<Animator>());
				handsObj.GetComponent<Animator>().Play("StandAction", -1, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
				Hands = handsObj;
				}
				break;

			case "Diaper":
			if (Diaper != null)
				{
					animControllers.Remove(Diaper.GetComponent<Animator>());
					Destroy(Diaper);
					Diaper = null;
				}

				if (PlayerData.Diaper != String.Empty)
				{
				GameObject diaperObj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Diaper + "/Diaper"));
				diaperObj.transform.SetParent(gameObject.transform, false);
				animControllers.Add(diaperObj.GetComponent<Animator>());
				diaperObj.GetComponent<Animator>().Play("StandAction", -1, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
				Diaper = diaperObj;
				}
				break;

			case "Feet":
			if (Feet != null)
				{
					animControllers.Remove(Feet.GetComponent<Animator>());
					Destroy(Feet);
					Feet = null;
				}

				if (PlayerData.Feet != String.Empty)
				{
				GameObject feetObj = (GameObject)Instantiate(Resources.Load("Costumes/" + PlayerData.Feet + "/Feet"));
				feetObj.transform.SetParent(gameObject.transform, false);
				animControllers.Add(feetObj.GetComponent<Animator>());
				feetObj.GetComponent<Animator>().Play("StandAction", -1, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
				Feet = feetObj;
				}
				break;
		}

		ResetAnimations();
	}

	/// <summary>
	/// The tantrum length comes from LevelSystem, and TantrumTime keeps the full length so Update
	/// can report the fraction left. Movement, damage and cooldowns read the global flag, not the
	/// field.
	/// </summary>
	public void StartTantrum()
	{
		IsHavingTantrum = true;
		TantrumTimeLeft = LevelSystem.GetTantrumTimeFactor();
		TantrumTime = TantrumTimeLeft;
		Globals.IsHavingTantrum = true;

		AudioSource.PlayClipAtPoint(tantrumStart, transform.position);
	}

	/// <summary>
	/// Resets per-life state and builds the costume. Calling it again also empties Abilities, so
	/// abilities must be added after it.
	/// </summary>
	public void InitPlayer()
	{
		IsOnGround = true;
		IsDead = false;
		IsHavingTantrum = false;
		Globals.IsHavingTantrum = false;

		currentAnimation = AnimationState.IDLE;
		rb = GetComponent<Rigidbody>();

		Abilities = new List<Ability>();
		desiredAbility = -1;

		// Full health is the level-based value, for example 120. It also becomes maxHealth for the
		// health bar fraction.
		health = LevelSystem.GetHealth();
		maxHealth = health;
		playerLevel = PlayerData.Level;

		StartPlayer();

		IsInitialized = true;

	}

	/// <summary>
	/// The ability gets its owner first so its Init can load resources and set its ID. Slots count
	/// from 1 in the order added: the third ability added gets slot 3, which is what cooldown
	/// reports use.
	/// </summary>
	public void AddAbility(Ability ability)
	{
		ability.Init(this);
		ability.AbilitySlot = Abilities.Count + 1;
		Abilities.Add(ability);
	}

	/// <summary>
	/// Runs at the physics rate, so movement and ability-driven impulses go through the Rigidbody
	/// here and not in Update.
	/// </summary>
	void FixedUpdate() 
	{
		if (IsInitialized && !IsDead)
		{
			HandleMovement();
			foreach (Ability ab in Abilities)
			{
				ab.UpdateAbilityMovement();
			}

			// playerLevel starts at the saved level, so this fires once each time LevelSystem
			// reports a higher level. The menu baby never shows the effect or reports progress.
			if (!IsMenuBaby && playerLevel < LevelSystem.GetLevel())
			{
				playerLevel = LevelSystem.GetLevel();
				//in here do the level up ready stuff
				GameObject obj = Instantiate<GameObject>(levelUpEffect);
				obj.transform.SetParent(transform, false);
				
				//ACHIEVEMENT UPGRADES BONANZA <3
				PlayGamesPlatform.Instance.ReportProgress("<ACHIEVEMENT_LEVEL_1_ID>",  playerLevel >= 5 ? 100 : 0, (bool success) => {
				});
				PlayGamesPlatform.Instance.ReportProgress("<ACHIEVEMENT_LEVEL_2_ID>",  playerLevel >= 10 ? 100 : 0, (bool success) => {
				});
				PlayGamesPlatform.Instance.ReportProgress("<ACHIEVEMENT_LEVEL_3_ID>",  playerLevel >= 15 ? 100 : 0, (bool success) => {
				});
				PlayGamesPlatform.Instance.ReportProgress("<ACHIEVEMENT_LEVEL_4_ID>",  playerLevel >= 20 ? 100 : 0, (bool success) => {
				});
				PlayGamesPlatform.Instance.ReportProgress("<ACHIEVEMENT_LEVEL_5_ID>",  playerLevel >= 25 ? 100 : 0, (bool success) => {
				});
			}

		}
	}
	
	/// <summary>
	/// Plays the clip of every ability with this ID without activating it or touching its cooldown.
	/// </summary>
	public void ActivateAbilityAnimation(AbilityID id)
	{
		foreach (Ability ab in Abilities)
		{
			if (ab.ID == id)
			{	
				ab.ActivateAbilityAnimation();
			}
		}
	}
	
	/// <summary>
	/// Starts the requested ability only if the last active one no longer steers movement and the
	/// requested one is off cooldown and idle. The request is dropped either way, so a blocked
	/// press is not retried.
	/// </summary>
	void HandleInput() 
	{
		if (desiredAbility != -1)
		{
			Ability ab = Abilities[desiredAbility];
			if (ActiveAbility == null || (ActiveAbility != null && !ActiveAbility.IsControllingPlayerMovement))
			{
				if (ab.CanActivate())
				{
					ab.ActivateAbility();
					ActiveAbility = ab;
				}
			}
		} 

		desiredAbility = -1;
	}

	void HandleAbilities()
	{
		foreach (Ability ab in Abilities)
		{
			ab.UpdateAbility();
			// Slot numbers, not list indexes, identify abilities to the gameplay manager; the
			// percent is 1 when an ability is ready.
			Globals.gameplayManager.ReportAbilityCooldown(ab.AbilitySlot, ab.CooldownPercent);
		}
	}

	/// <summary>
	/// While an ability controls movement, all steering is skipped so that ability's own impulses
	/// decide the motion.
	/// </summary>
	void HandleMovement() 
	{
		if (ActiveAbility == null || (ActiveAbility != null && !ActiveAbility.IsControllingPlayerMovement))
		{
			if (desiredDirection.magnitude > 0)
			{
				if (Globals.IsHavingTantrum)
				{
					// During a tantrum each impulse is 1.5 times stronger: force 2 gives 3 per
					// unit of input.
					rb.AddForce(desiredDirection.x * force * 1.5f, 0, desiredDirection.z * force * 1.5f, ForceMode.Impulse);
				}
				else
				{
					rb.AddForce(desiredDirection.x * force, 0, desiredDirection.z * force, ForceMode.Impulse);
				}
				// Turns at most 15 degrees per physics step toward the input direction, so a
				// 180-degree reversal takes 12 steps.
				rb.rotation = Quaternion.RotateTowards(rb.rotation, Quaternion.LookRotation(new Vector3(desiredDirection.x, 0, desiredDirection.z), Vector3.up), 15);

				Vector2 velocity = new Vector2(rb.velocity.x, rb.velocity.z);

				// Only horizontal speed is capped; vertical velocity is left alone. For example,
				// (6, 8) has magnitude 10, and with maxSpeed 5 it becomes (3, 4).
				if (velocity.magnitude > maxSpeed)
				{
					velocity = velocity.normalized * maxSpeed;
					Vector3 rbv3 = rb.velocity;
					rbv3.x = velocity.x;
					rbv3.z = velocity.y;
					rb.velocity = rbv3;
				}

				foreach (Animator animController in animControllers)
				{
					animController.SetBool("IsRunning", true);
				}
			}
			else
			{
				// With no input, the horizontal slide is stopped only when grounded, so motion in
				// the air keeps its horizontal part. Spin is cleared in either case.
				Vector3 velocity = rb.velocity;
				velocity.x = 0;
				velocity.z = 0;
				if (IsOnGround)
					rb.velocity = velocity;
				rb.angularVelocity = Vector3.zero;
				foreach (Animator animController in animControllers)
				{
					animController.SetBool("IsRunning", false);
				}
			}


		}	

		// The wish is consumed every physics step, so InputMovement must be called again before
		// the next step or that step is treated as no input.
		desiredDirection = Vector2.zero;
	}

    // Update is called once per frame
    void Update() {
		if (IsInitialized)
		{
			if (!IsDead)
			{
				HandleAbilities();
				HandleInput();

				if (healthBar != null)
				{
					healthBar.ReportHealth((float)health / maxHealth);
				}

				// The countdown runs even outside a tantrum, but it is clamped at zero.
				TantrumTimeLeft -= Time.deltaTime;
				if (TantrumTimeLeft < 0)
				{
					TantrumTimeLeft = 0;
				}

				if (IsHavingTantrum)
				{
					// Reported as the fraction left: 2 of 8 seconds gives 0.25.
					Globals.gameplayManager.ReportTantrumPercentage(TantrumTimeLeft / TantrumTime);
				}

				// The end is detected at exact zero, which the clamp above guarantees once the
				// time runs out.
				if (IsHavingTantrum && TantrumTimeLeft == 0)
				{
					Globals.gameplayManager.ReportTantrumPercentage(0);
					Globals.gameplayManager.ReportTantrumOver();
					Globals.IsHavingTantrum = false;
					IsHavingTantrum = false;
					TantrumTimeLeft = 0;
				}
			}

			// This timer keeps ticking even after death.
			TimeInAirLeft -= Time.deltaTime;
			if (TimeInAirLeft < 0)
				TimeInAirLeft = 0;

			// The head object is set active again every frame.
			if (Head != null)
				Head.SetActive(true);
		}
	}

	/// <summary>
	/// In a tantrum, damage is halved with integer division, so 5 becomes 2 and 1 becomes 0. The
	/// hit sound plays even if the player is already dead.
	/// </summary>
	public void ApplyDamage(int damage)
	{
		if (Globals.IsHavingTantrum)
		{
			damage /= 2;
		}
		health -= damage;
		AudioSource.PlayClipAtPoint(GetHitSound, transform.position);

		// Health is clamped at 0 before KillPlayer, which does nothing if the player is already
		// dead.
		if (health <= 0)
		{
			health = 0;
			KillPlayer();
		}

	}

	public void KillPlayer()
	{
		if (!IsDead)
		{
			IsDead = true;
			// Keeps pitch and roll but sets the yaw to 180 degrees for the death fall.
			Quaternion rot = rb.rotation;
			Vector3 eulers = rot.eulerAngles;
			eulers.y = 180;
			rot.eulerAngles = eulers;
			rb.rotation = rot;
			foreach (Animator animController in animControllers)
			{
				animController.Play("DeathFall");
				animController.SetBool("IsDead", true);
			}

			// With IsDead set, FixedUpdate and most of Update stop, so movement and abilities
			// halt.
			Globals.gameplayManager.PlayerDied();
		}
	}

	//FIRE KICK EFFECT TO ABILITIES
	public void OnFirstAnimationEvent(int value)
	{
		// Animation events pass the AbilityID value as their int parameter. Only a currently
		// active ability with that ID receives the event, so an event from a clip started by
		// ActivateAbilityAnimation alone is ignored.
		foreach (Ability ab in Abilities)
		{
			if (value == ((int)ab.ID))
			{
				if (ab.GetIsActive())
				{
					ab.OnFirstAnimationEvent();
				}
			}
		}
	}

	public void OnSecondAnimationEvent(int value)
	{
		foreach (Ability ab in Abilities)
		{
			if (value == ((int)ab.ID))
			{
				if (ab.GetIsActive())
				{
					ab.OnSecondAnimationEvent();
				}
			}
		}
	}

	public void InputAbility(int ability)
	{
		// The index waits for the next Update; a later call in the same frame replaces an earlier
		// one.
		desiredAbility = ability;
	}

	public void InputMovement(Vector2 direction) 
	{
		// The 2D input's y maps to world z, so (0, 1) moves along +z.
		desiredDirection.x = direction.x;
		desiredDirection.z = direction.y;
	}

	void OnCollisionStay(Collision other)
	{
		// A floor contact counts as ground only once TimeInAirLeft has run out.
		if (other.collider.tag == "Floor" && TimeInAirLeft == 0)
		{
			IsOnGround = true;
		}
	}

	void OnCollisionExit(Collision other)
	{
		if (other.collider.tag == "Floor")
		{
			IsOnGround = false;
		}
	}
}

/// <summary>
/// Base for abilities. Subclasses set ID, AnimationName and Cooldown in Init, and IsActive,
/// IsPlaying and IsControllingPlayerMovement tell Player when the ability is busy.
/// </summary>
public class Ability
{
	public AbilityID ID;
	public int AbilitySlot;

	protected bool IsActive;
	protected float Cooldown;
	protected float CooldownTimeLeft;
	public float CooldownPercent;
	public bool IsControllingPlayerMovement;
	public bool IsPlaying;
	public string AnimationName;
	protected Player player;

	public virtual void Init(Player player)
	{
		this.player = player;
		CooldownTimeLeft = 0f;
		IsPlaying = false;
	}

	public virtual void UpdateAbility()
	{
		//if tantrum, cooldowns are 2x faster
		if (Globals.IsHavingTantrum)
		{
			// A tantrum halves the waiting time: a 2 s cooldown clears in 1 s.
			CooldownTimeLeft -= Time.deltaTime * 2;
		}
		else
		{
			CooldownTimeLeft -= Time.deltaTime;
		}
		if (CooldownTimeLeft < 0)
		{
			CooldownTimeLeft = 0;
		}

		// A zero cooldown would divide by zero, so it reads as fully ready.
		if (Cooldown == 0)
		{
			CooldownPercent = 1;
		}
		else
		{
			// For example, Cooldown 1.7 with 0.85 left gives 0.5.
			CooldownPercent = (Cooldown - CooldownTimeLeft) / Cooldown;
		}

		if (IsActive)
		{
			// Only layer 0 of the body's Animator is checked. IsPlaying stays true if any current
			// clip there is named AnimationName.
			AnimatorClipInfo[] clips = player.animControllers[0].GetCurrentAnimatorClipInfo(0);
			IsPlaying = false;
			foreach (AnimatorClipInfo clip in clips)
			{
				if (clip.clip.name == AnimationName)
				{
					IsPlaying = true;
				}
			}
		}
	}

	public virtual void OnFirstAnimationEvent()
	{

	}

	public virtual void OnSecondAnimationEvent()
	{

	}

	public virtual void UpdateAbilityMovement()
	{

	}

	public bool CanActivate()
	{
		// Ready means the cooldown has fully elapsed and the ability is not already active.
		if (CooldownTimeLeft == 0 && IsActive == false)
		{
			return true;
		}
		return false;
	}

	protected void ResetCooldown()
	{
		CooldownTimeLeft = Cooldown;
	}

	public virtual void ActivateAbility()
	{
		// Plays the clip on every Animator, marks the ability active and playing, and starts the
		// full cooldown.
		IsActive = true;
		if (AnimationName != String.Empty)
		{
			foreach (Animator animController in player.animControllers)
			{
				animController.Play(AnimationName);
			}
		}
		IsPlaying = true;
		ResetCooldown();
	}

	//quick animation for forced animation
	public virtual void ActivateAbilityAnimation()
	{
		// Only plays the clip; IsActive, IsPlaying and the cooldown are left as they are.
		if (AnimationName != String.Empty)
		{
			foreach (Animator animController in player.animControllers)
			{
				animController.Play(AnimationName);
			}
		}
	}

	public bool GetIsActive()
	{
		return IsActive;
	}

	public virtual void StopAbility()
	{
		IsActive = false;
	}
}

/// <summary>
/// Has no members. DiaperSmashCollider, PunchCollider and StinkyDiaperCollider derive from it;
/// HeadButtCollider and KickCollider do not.
/// </summary>
public class AbilityCollider : MonoBehaviour
{

}

public class DiaperSmashCollider : AbilityCollider {

	float time;

	// Use this for initialization
	void Start () {
		// The hitbox exists for 0.1 s and is then destroyed in Update.
		time = 0.1f;
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if (time <= 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		// Every enemy entering in that time takes damage and a push of 10 along the line from the
		// hitbox's centre to it.
		if (other.tag == "Enemy")
		{
			Vector3 dir = (other.transform.position - transform.position).normalized;
			// The product is truncated: base 10 times factor 1.25 gives 12.
			int attack = (int)(LevelSystem.GetBaseAttackPower() * LevelSystem.GetAbilityAttackFactor(AbilityID.DIAPER_SMASH));
			other.gameObject.GetComponent<Enemy>().ApplyDamage(attack, dir * 10);

		}
	}

}

public class HeadButtCollider : MonoBehaviour {

	bool isDead;
	int enemiesHit;
	float time;
	public AudioClip headButtSound;

	// Use this for initialization
	void Start () {
		time = 0.1f;
		isDead = false;
		enemiesHit = 0;

		AudioSource.PlayClipAtPoint(headButtSound, transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if (time <= 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		// Each entering enemy is stunned for the level-based time until five have been hit; later
		// entries are ignored.
		if (other.tag == "Enemy" && !isDead)
		{
			enemiesHit++;
			if (enemiesHit >= 5)
			{
				isDead = true;
			}
			float stunTime = LevelSystem.GetHeadButtStunTime();
			other.gameObject.GetComponent<Enemy>().Stun(stunTime);
		}
	}
}

public class KickCollider : MonoBehaviour {

	bool isDead;
	int enemiesHit;

	// Use this for initialization
	void Start () {
		isDead = false;
		enemiesHit = 0;
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Enemy" && !isDead)
		{
			// Damages and pushes each entering enemy until three have been hit.
			enemiesHit++;
			if (enemiesHit >= 3)
			{
				isDead = true;
			}

			Vector3 dir = (other.transform.position - transform.position).normalized;
			int attack = (int)(LevelSystem.GetBaseAttackPower() * LevelSystem.GetAbilityAttackFactor(AbilityID.KICK));
			other.gameObject.GetComponent<Enemy>().ApplyDamage(attack, dir * 10);
		}
	}

}

public class PunchCollider : AbilityCollider {

	float time;
	bool isDead;
	// Use this for initialization
	void Start () {
		time = 0.1f;
		isDead = false;
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if (time <= 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		// Only the first enemy entered is hit, and the push follows the hitbox's forward axis
		// rather than the line to the enemy.
		if (other.tag == "Enemy" && !isDead)
		{
			isDead = true;
			int attack = (int)(LevelSystem.GetBaseAttackPower() * LevelSystem.GetAbilityAttackFactor(AbilityID.PUNCH));
			other.gameObject.GetComponent<Enemy>().ApplyDamage(attack, transform.forward * 10);

		}
	}
}

public class StinkyDiaperCollider : AbilityCollider {

	float time;

	public AudioClip fartSound;
	// Use this for initialization
	void Start () {
		// Lives 0.5 s, longer than the other timed hitboxes.
		time = 0.5f;
		AudioSource.PlayClipAtPoint(fartSound, transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if (time <= 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Enemy")
		{
			Vector3 dir = (other.transform.position - transform.position).normalized;
			// Each enemy entering gets damage over time at half the base attack power, for a
			// level-based duration.
			float attack = LevelSystem.GetBaseAttackPower() / 2f;
			other.gameObject.GetComponent<Enemy>().ApplyDOT(attack, LevelSystem.GetStinkyDiaperTimeFactor());

		}
	}
}

/// <summary>
/// On activation this ability takes over movement and pushes the player forward each physics step.
/// The first animation event stops the slide, and the second spawns the effect, the hitbox and a
/// camera shake. Control returns when the clip is no longer playing.
/// </summary>
public class DiaperSmash : Ability 
{
	bool IsMoving;
	float moveTimeElapsed;
	float moveSpeed;
	GameObject effectTemplate;
	GameObject colliderTemplate;

	public override void Init(Player player)
	{
		base.Init(player);
		AnimationName = "DiaperSmash";
		ID = AbilityID.DIAPER_SMASH;
		Cooldown = 1.7f;
		moveSpeed = 0.5f;
		effectTemplate = (GameObject)Resources.Load("Effects/DiaperSmash");
		colliderTemplate = (GameObject)Resources.Load("Characters/AbilityColliders/DiaperSmashCollider");
	}

	public override void UpdateAbility()
	{
		base.UpdateAbility();

		// Once the clip ends, both flags drop, letting HandleInput and HandleMovement act again.
		if (!IsPlaying)
		{
			IsControllingPlayerMovement = false;
			IsActive = false;
		}
	}

	public override void OnFirstAnimationEvent()
	{
		IsMoving = false;
		// Clears only horizontal velocity, so gravity keeps acting.
		Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
		velocity.x = 0;
		velocity.z = 0;
		player.GetComponent<Rigidbody>().velocity = velocity;
	}


	public override void OnSecondAnimationEvent()
	{
		GameObject obj = GameObject.Instantiate(effectTemplate);
		obj.transform.position = player.transform.position;

		GameObject.Instantiate(colliderTemplate, 
			player.transform.position, 
			player.transform.rotation);

		GameObject camObj = GameObject.FindGameObjectWithTag("LevelCamera");
		
		// The shake is skipped when no object is tagged LevelCamera.
		if (camObj != null)
		{
			LevelCamera cam = camObj.GetComponent<LevelCamera>();
			cam.StartShake(0.05f, 0.3f);
		}
	}

	public override void UpdateAbilityMovement()
	{
		if (IsActive && IsMoving)
		{
			// Applies an impulse of 0.5 along the facing each physics step. No speed cap applies,
			// since HandleMovement skips its cap while this ability controls movement.
			player.GetComponent<Rigidbody>().AddForce(player.transform.forward.x * moveSpeed, 0, player.transform.forward.z * moveSpeed, ForceMode.Impulse);
		}
	}

	public override void ActivateAbility()
	{
		IsControllingPlayerMovement = true;
		IsMoving = true;
		base.ActivateAbility();
	}
	
	public override void StopAbility()
	{
		base.StopAbility();
	}
}

/// <summary>
/// On activation this ability halts horizontal motion and holds movement control. The first
/// animation event launches a short forward burst, with an effect and a hitbox parented to the
/// player at the HeadButtEffect child. Control is handed back when the burst timer runs out.
/// </summary>
public class HeadButt : Ability {
	private float moveTime;
    private float moveTimeElapsed;
    private float moveSpeed;
    private bool moveStart;
    private GameObject effectTemplate;
    private GameObject colliderTemplate;
    private GameObject headbuttCollider; 
    public override void Init(Player player)
    {
    	base.Init(player);
    	moveStart = false;
        AnimationName = "HeadButt";
        ID = AbilityID.HEAD_BUTT;
        Cooldown = 2.0f;
        moveTime = 0.03f;
        moveSpeed = 30f;
        moveTimeElapsed = 0;

        effectTemplate = (GameObject)Resources.Load("Effects/HeadButt");
        colliderTemplate = (GameObject)Resources.Load("Characters/AbilityColliders/HeadButtCollider");
    }

    public override void UpdateAbility()
    {
    	base.UpdateAbility();

    	// The ability ends when its clip stops; movement control is released separately in
    	// UpdateAbilityMovement.
    	if (IsActive && !IsPlaying)
    	{
    		IsActive = false;
    	}
	}

	public override void OnFirstAnimationEvent()
	{
		moveTimeElapsed = 0;
		moveStart = true;

		// The effect and the hitbox are both placed at the HeadButtEffect child's position.
		Vector3 effectPosition = player.transform.FindChild("HeadButtEffect").position;

		GameObject.Instantiate(effectTemplate, 
			effectPosition, 
			Quaternion.identity);

		player.GetComponent<Rigidbody>().AddForce(player.transform.forward.x * moveSpeed, 0, player.transform.forward.z * moveSpeed, ForceMode.Impulse);
		
		Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
		// Vertical velocity is zeroed so the burst stays flat.
		velocity.y = 0;
		player.GetComponent<Rigidbody>().velocity = velocity;

		GameObject collObj = (GameObject)GameObject.Instantiate(colliderTemplate, 
			effectPosition, 
			Quaternion.identity);
		// Parented so the hitbox moves with the player during the burst.
		collObj.transform.SetParent(player.transform);

		headbuttCollider = collObj;
	}

	public override void UpdateAbilityMovement()
	{
		if (IsActive && moveStart)
		{
			// This runs from FixedUpdate, so Time.deltaTime is the fixed step. At a 0.02 s step,
			// the burst gets the event's impulse plus one more, then stops when elapsed time
			// reaches 0.04 s.
			moveTimeElapsed += Time.deltaTime;
			if (moveTimeElapsed >= moveTime)
			{
				Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
				velocity.x = 0;
				velocity.y = 0;
				// All velocity, vertical included, is zeroed, ending the burst dead.
				velocity.z = 0;
				player.GetComponent<Rigidbody>().velocity = velocity;

				IsControllingPlayerMovement = false;
				moveStart = false;
			}
			else
			{
				player.GetComponent<Rigidbody>().AddForce(player.transform.forward.x * moveSpeed, 0, player.transform.forward.z * moveSpeed, ForceMode.Impulse);
				Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
				velocity.y = 0;
				player.GetComponent<Rigidbody>().velocity = velocity;
			}
		}
	}

	public override void ActivateAbility()
	{
		// Clears any leftover burst from a previous use and halts horizontal motion before the
		// clip starts.
		moveStart = false;
		IsControllingPlayerMovement = true;
		Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
		velocity.x = 0;
		velocity.z = 0;
		player.GetComponent<Rigidbody>().velocity = velocity;
		base.ActivateAbility();
	}
	
	public override void StopAbility()
	{
		base.StopAbility();
	}
}
