/*
 * Kick ability with a one-second cooldown. It takes over the baby's movement while the Kick clip
 * plays, and the hit box spawned on the clip's event lasts until the clip ends.
 */
using UnityEngine;

public class Kick : Ability
{
	GameObject colliderTemplate;
	GameObject kickCollider;

	public override void Init(Player player)
	{
		base.Init(player);
		AnimationName = "Kick";
		ID = AbilityID.KICK;
		Cooldown = 1.0f;
		colliderTemplate = (GameObject)Resources.Load("Characters/AbilityColliders/KickCollider");
	}

	public override void UpdateAbility()
	{
		base.UpdateAbility();

		// The kick collider has no timer of its own, so it is removed here when the clip ends.
		if (!IsPlaying)
		{
			IsControllingPlayerMovement = false;
			IsActive = false;
			if (kickCollider != null)
			{
				GameObject.Destroy(kickCollider);
				kickCollider = null;
			}
		}
	}

	public override void OnFirstAnimationEvent()
	{
		// Kept in kickCollider so UpdateAbility can destroy it once the clip stops.
		kickCollider = (GameObject)GameObject.Instantiate(colliderTemplate, player.transform.position + player.transform.forward, player.transform.rotation);
	}

	public override void ActivateAbility()
	{
		IsControllingPlayerMovement = true;
		base.ActivateAbility();
	}
}
