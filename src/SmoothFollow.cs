/*
 * Holds the camera at the target's height, distance units behind it, looking at it. Only the yaw
 * eases toward the target's, over about smooth seconds.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float smooth;

	public float distance;

	private float yVelocity;

	public SmoothFollow()
	{
		smooth = 0.3f;
		distance = 5f;
	}

	public virtual void Update()
	{
		// SmoothDampAngle takes the short way across the 0/360 wrap. yVelocity carries the damping
		// speed between frames.
		float y = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
		Vector3 position = target.position;
		position += Quaternion.Euler(0f, y, 0f) * new Vector3(0f, 0f, -distance);
		transform.position = position;
		transform.LookAt(target);
	}
}
