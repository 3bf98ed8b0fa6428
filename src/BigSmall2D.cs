using UnityEngine;

/// <summary>
/// Pulses a UI element in size to draw the eye to it; Deactivate leaves it at its own size.
/// </summary>
public class BigSmall2D : MonoBehaviour
{
	private bool IsPulsing;
	private float TimeElapsed;
	private Vector3 OriginalScale;

	public void Activate()
	{
		if (!IsPulsing)
		{
			OriginalScale = transform.localScale;
		}
		IsPulsing = true;
		TimeElapsed = 0;
	}

	public void Deactivate()
	{
		if (IsPulsing)
		{
			transform.localScale = OriginalScale;
		}
		IsPulsing = false;
	}

	void Update()
	{
		if (IsPulsing)
		{
			// Between 90% and 110% of its size, about once a second.
			TimeElapsed += Time.deltaTime;
			transform.localScale = OriginalScale * (1 + Mathf.Sin(TimeElapsed * 6) / 10);
		}
	}
}
