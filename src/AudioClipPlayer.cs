/*
 * Plays the assigned clip once, at the world origin, when the object starts.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour
{
	public AudioClip clip;
	void Start()
	{
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}
}
