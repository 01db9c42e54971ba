/*
 * Places a wheel model on its WheelCollider each frame and plays brake and skid sounds. A ray from
 * the collider center, as long as suspension travel plus radius, puts the model one radius above
 * the ground. Over the two excluded tags the model stays where it was, and with no hit it hangs at
 * full suspension drop. The model turns with the collider's rotation and steer angle and with its
 * accumulated spin.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class WheelAlignment_Script_con_snd : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;

	public GameObject SlipPrefab;

	private float RotationValue;

	private int sonando;

	private int sonando_derrape;

	public virtual void Update()
	{
		RaycastHit hitInfo;
		Vector3 wheelCenter = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		if (Physics.Raycast(wheelCenter, -CorrespondingCollider.transform.up, out hitInfo, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
		{
			if (!(hitInfo.collider.tag == "collider_fisico") && !(hitInfo.collider.tag == "collider_pista_1"))
			{
				transform.position = hitInfo.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
				print(hitInfo.collider.tag);
			}
		}
		else
		{
			transform.position = wheelCenter - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
		}
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0f);
		// rpm × 360° / 60 s = 6° per second per rpm, so 100 rpm spins the model 600° each second.
		RotationValue += CorrespondingCollider.rpm * 6f * Time.deltaTime;
		WheelHit hit;
		CorrespondingCollider.GetGroundHit(out hit);
		// The brake and slip sounds share one AudioSource, so stopping either one silences both
		// and clears both flags, and a sound whose condition still holds starts again.
		// The flags stop Play from restarting every frame.
		if (variables_globales.frenando == 1 && hitInfo.collider)
		{
			// The brake sound needs the ray to have hit something: on a miss hitInfo.collider is
			// null.
			if (sonando == 0)
			{
				audio.Play();
				sonando = 1;
			}
		}
		else if (sonando == 1)
		{
			audio.Stop();
			sonando = 0;
			sonando_derrape = 0;
		}
		// Skid sound plays when sideways slip exceeds 3 in magnitude, and only if SlipPrefab is
		// assigned.
		if (!(Mathf.Abs(hit.sidewaysSlip) <= 3f))
		{
			if (SlipPrefab && sonando_derrape == 0)
			{
				audio.Play();
				sonando_derrape = 1;
			}
		}
		else if (sonando_derrape == 1)
		{
			audio.Stop();
			sonando_derrape = 0;
			sonando = 0;
		}
	}
}
