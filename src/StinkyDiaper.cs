using UnityEngine;

public class StinkyDiaper : Ability
{
	GameObject colliderTemplate;

	public override void Init(Player player)
	{
		base.Init(player);
		AnimationName = "StinkyDiaper";
		ID = AbilityID.STINKY_DIAPER;
		Cooldown = 3.0f;
		colliderTemplate = (GameObject)Resources.Load("Characters/AbilityColliders/StinkyDiaperCollider");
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
	/// The gas cloud rises around the baby and poisons the enemies in it over time.
	/// </summary>
	public override void OnFirstAnimationEvent()
	{
		GameObject.Instantiate(colliderTemplate, player.transform.position, player.transform.rotation);
	}

	public override void ActivateAbility()
	{
		IsControllingPlayerMovement = true;
		base.ActivateAbility();
	}
}
