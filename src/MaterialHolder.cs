/*
 * Holds one material reference set in the editor.
 */
using UnityEngine;

public class MaterialHolder : MonoBehaviour
{
	public Material mat;
}
