/*
 * Serializable record of a cloud object, its follower, move speed and original local position.
 */
using System;
using UnityEngine;


[Serializable]
public class Cloud
{
	public float m_MoveSpeed;
	public GameObject m_Cloud;
	public GameObject m_CloudFollower;
	public Vector3 m_OriginalLocalPos;
}
