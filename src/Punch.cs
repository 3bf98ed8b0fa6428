/*
 * Punch ability with a half-second cooldown. It takes over the baby's movement while the Punch
 * clip plays and releases it when playback stops.
 */
using UnityEngine;

public class Punch : Ability
{
	GameObject colliderTemplate;

	public override void Init(Player player)
	{
		base.Init(player);
		AnimationName = "Punch";
		ID = AbilityID.PUNCH;
		Cooldown = 0.5f;
		// The same path under which Scene registers the PunchCollider template.
		colliderTemplate = (GameObject)Resources.Load("Characters/AbilityColliders/PunchCollider");
	}

	public override void UpdateAbility()
	{
		base.UpdateAbility();

		if (!IsPlaying)
		{
			IsControllingPlayerMovement = false;
			IsActive = false;
		}
	}

	/// <summary>
	/// The fist lands: a short-lived hit box just in front of the baby.
	/// </summary>
	public override void OnFirstAnimationEvent()
	{
		GameObject.Instantiate(colliderTemplate, player.transform.position + player.transform.forward, player.transform.rotation);
	}

	public override void ActivateAbility()
	{
		IsControllingPlayerMovement = true;
		base.ActivateAbility();
	}
}
