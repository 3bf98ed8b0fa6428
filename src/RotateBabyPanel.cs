/*
 * Dragging across the panel spins the menu baby around the vertical axis, one full turn per screen
 * width of horizontal drag.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class RotateBabyPanel : MonoBehaviour, IDragHandler
{
	public RotateBabyPanel()
	{

	}

	public void OnDrag(PointerEventData data)
	{
		Globals.menuBaby.transform.Rotate(Vector3.up, -data.delta.x / Screen.width * 360.0f);
	}
}
