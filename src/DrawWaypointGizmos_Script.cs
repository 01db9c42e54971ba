/*
 * In the Scene view, draws a sphere of radius 1 at this object and at every child transform.
 * GetComponentsInChildren also returns the object's own Transform, so the parent gets a sphere
 * too.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DrawWaypointGizmos_Script : MonoBehaviour
{
	public virtual void OnDrawGizmos()
	{
		Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(Transform));
		foreach (Transform item in componentsInChildren)
		{
			Gizmos.DrawSphere(item.position, 1f);
		}
	}
}
