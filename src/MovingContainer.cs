/*
 * Slides a UI rect from fromPos to toPos. Each time it is enabled, it waits Offset seconds, then
 * moves over Speed seconds and stays at toPos; disabling snaps it back to fromPos.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MovingContainer : MonoBehaviour {

	public Vector3 fromPos;
	public Vector3 toPos;
	public float Speed;
	public float Offset;
	private float TimeElapsed;

	void OnEnable()
	{
		TimeElapsed = 0;
		(this.transform as RectTransform).anchoredPosition = fromPos;
	}

	void OnDisable()
	{
		(this.transform as RectTransform).anchoredPosition = fromPos;
	}


	void Update()
	{
		TimeElapsed += Time.deltaTime;
		if (TimeElapsed > Offset)
		{
			if (TimeElapsed > Offset + Speed)
			{
				// Clamped so the final frame lands exactly on toPos.
				TimeElapsed = Offset + Speed;
			}

			(this.transform as RectTransform).anchoredPosition = Vector3.Lerp(fromPos, toPos, (TimeElapsed - Offset) / Speed);
		}
	}

}
