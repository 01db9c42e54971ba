/*
 * A Unity car controller that drives the two front WheelColliders from an external throttle value
 * and device tilt, picks a gear from wheel speed, and brakes when the throttle is -1. Start stores
 * the spawn pose in the static variables_globales fields, lowers the Rigidbody's centre of mass
 * and sets audio volumes. Each frame, Update computes engine RPM, calls ShiftGears, lets fixed
 * speed bands override the gear, and sets torque and steering for that gear. Drive output is
 * applied only while CRONOMETRO.cuenta_atras is zero. Trigger entries save the pose at waypoints,
 * toggle a second camera and stop the timer at the finish; reinicia_posicion restores the saved
 * pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerCar_Script : MonoBehaviour
{
	/// <summary>
	/// Set by Pasa_turbo and truncated to int; only the value 1 changes the per-gear branches in
	/// Update.
	/// </summary>
	private int turbo;
	private float fuerza_turbo_1;
	[NonSerialized]
	public static float tiempo_turbo_1 = 20.0f;
	private int parametro_turbo;
	public GameObject enemigo;
	public GameObject Ruedasonido;
	public GameObject Ruedasonido_enemigo;
	public GameObject Colliderpistasonido;
	public GameObject Colliderpistasonido_enemigo;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public Camera camara_2;
	public GameObject coche_principal;
	/// <summary>
	/// Indexed by CurrentGear everywhere, and the speed bands in Update can set gear 4, so this
	/// needs at least five entries or indexing throws.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear;
	public float EngineTorque = 1150.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	/// <summary>
	/// Average front-wheel rpm times the current ratio; for example, wheels at 600 and 400 rpm with
	/// ratio 2 give 1000.
	/// </summary>
	private float EngineRPM;
	public float fuerza_volante = 10.0f;
	/// <summary>
	/// Last throttle value, reapplied every frame by Update; exactly -1 selects the braking logic.
	/// </summary>
	public float valor_recogido;
	private float acel_x;
	private SmoothFollow seguimiento_camara;
	public virtual void Start()
	{
		// Saving the spawn pose gives reinicia_posicion a pose to restore before any waypoint is
		// reached.
		variables_globales.pos_x = transform.position.x;
		variables_globales.pos_y = transform.position.y;
		variables_globales.pos_z = transform.position.z;
		variables_globales.rot_x = transform.rotation.x;
		variables_globales.rot_y = transform.rotation.y;
		variables_globales.rot_z = transform.rotation.z;
		variables_globales.rot_w = transform.rotation.w;
		// centerOfMass returns a copy, so it is edited and assigned back; a lower centre of mass
		// makes the car less likely to tip.
		Vector3 centro_masa = GetComponent<Rigidbody>().centerOfMass;
		centro_masa.y = -1.4f;
		GetComponent<Rigidbody>().centerOfMass = centro_masa;
		// Stored settings are divided by 10, so a setting of 10 gives the full AudioSource volume
		// of 1.
		Camera.main.GetComponent<AudioSource>().volume = variables_globales.vol_musica / 10;
		GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		enemigo.GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		Ruedasonido.GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		Colliderpistasonido.GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		Colliderpistasonido_enemigo.GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		Ruedasonido_enemigo.GetComponent<AudioSource>().volume = variables_globales.vol_efectos / 10;
		// PlayerPrefs.GetString returns an empty string when the key is unset; both branches below
		// print the same value.
		string tiempo = PlayerPrefs.GetString("Tiempo");
		CRONOMETRO.tiempo_cronometro_mejor = tiempo;
		if (RuntimeServices.EqualityOperator(tiempo, 0))
		{
			print(tiempo);
		}
		else
		{
			print(tiempo);
		}
	}
	public virtual void Pasa_turbo(float valor)
	{
		turbo = (int)valor;
	}
	public virtual void Pasa_acelerador(float valor)
	{
		// Torque is EngineTorque divided by the gear ratio, scaled by the throttle; for example,
		// 1400 / 2 * 0.5 = 350.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * valor;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * valor;
		valor_recogido = valor;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			Application.LoadLevel(0);
		}
		if (Input.GetKeyDown("n"))
		{
			EngineTorque = 1120;
		}
		if (Input.GetKeyDown("x"))
		{
			StartCoroutine_Auto(reinicia_posicion());
		}
		EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2) * GearRatio[CurrentGear];
		// ShiftGears runs first, then the bands below overwrite its choice. rpm / 12 is the speed,
		// with exclusive bands (0,50)→0, (50,100)→1, (110,160)→2, (160,215)→3 and (215,250)→4. For
		// example, 900 rpm is speed 75, giving gear 1. Speeds of exactly 50, between 100 and 110,
		// or at least 250 keep the ShiftGears result.
		ShiftGears();
		if (!(FrontLeftWheel.rpm / 12 >= 50) && !(FrontLeftWheel.rpm / 12 <= 0))
		{
			CurrentGear = 0;
		}
		if (!(FrontLeftWheel.rpm / 12 >= 100) && !(FrontLeftWheel.rpm / 12 <= 50))
		{
			CurrentGear = 1;
		}
		if (!(FrontLeftWheel.rpm / 12 >= 160) && !(FrontLeftWheel.rpm / 12 <= 110))
		{
			CurrentGear = 2;
		}
		if (!(FrontLeftWheel.rpm / 12 >= 215) && !(FrontLeftWheel.rpm / 12 <= 160))
		{
			CurrentGear = 3;
		}
		if (!(FrontLeftWheel.rpm / 12 >= 250) && !(FrontLeftWheel.rpm / 12 <= 215))
		{
			CurrentGear = 4;
		}
		// Without turbo, each gear sets its own EngineTorque; with turbo, EngineTorque keeps its
		// last value. Steering force drops as the gear rises.
		if (CurrentGear == 0)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0.6f;
			}
			else
			{
				EngineTorque = 1400;
			}
			fuerza_volante = 15;
		}
		if (CurrentGear == 1)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0;
			}
			else
			{
				EngineTorque = 500;
			}
			fuerza_volante = 5.5f;
		}
		if (CurrentGear == 2)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0;
			}
			else
			{
				EngineTorque = 350;
			}
			fuerza_volante = 2.8f;
		}
		if (CurrentGear == 3)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0.6f;
			}
			else
			{
				EngineTorque = 250;
			}
			fuerza_volante = 2.8f;
		}
		if (CurrentGear == 4)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0.6f;
			}
			else
			{
				EngineTorque = 225;
			}
			fuerza_volante = 2.8f;
		}
		// Gear 5 can be reached only through ShiftGears, never through the speed bands.
		if (CurrentGear == 5)
		{
			if (turbo == 1)
			{
				fuerza_turbo_1 = 0.6f;
			}
			else
			{
				EngineTorque = 180;
			}
			fuerza_volante = 2.5f;
		}
		acel_x = Input.acceleration.y;
		// For example, an EngineRPM of 1350 gives 1350 / 675 + 0.1 = 2.1; the pitch is capped at
		// 5.
		GetComponent<AudioSource>().pitch = Mathf.Abs(EngineRPM / 25 / 27) + 0.1f;
		if (!(GetComponent<AudioSource>().pitch <= 5))
		{
			GetComponent<AudioSource>().pitch = 5;
		}
		// Before the countdown reaches zero the wheels keep their previous torque. The steering
		// angle is the gear's steering force times the negated tilt times the sensitivity setting.
		if (CRONOMETRO.cuenta_atras == 0)
		{
			FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * valor_recogido;
			FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * valor_recogido;
			FrontLeftWheel.steerAngle = fuerza_volante * -acel_x * variables_globales.sens_acelerometro;
			FrontRightWheel.steerAngle = fuerza_volante * -acel_x * variables_globales.sens_acelerometro;
		}
		// At speeds in (0,50) the brake torque is 100 with frenando 0; above 50 it is 130 with
		// frenando 1; at exactly 50 or at 0 or below, the brakes are released.
		if (valor_recogido == -1)
		{
			if (!(FrontLeftWheel.rpm / 12 >= 50) && !(FrontLeftWheel.rpm / 12 <= 0))
			{
				FrontLeftWheel.brakeTorque = 100;
				FrontRightWheel.brakeTorque = 100;
				BackRightWheel.brakeTorque = 100;
				BackLeftWheel.brakeTorque = 100;
				variables_globales.frenando = 0;
			}
			else
			{
				if (!(FrontLeftWheel.rpm / 12 <= 50))
				{
					FrontLeftWheel.brakeTorque = 130;
					FrontRightWheel.brakeTorque = 130;
					BackLeftWheel.brakeTorque = 130;
					BackRightWheel.brakeTorque = 130;
					variables_globales.frenando = 1;
				}
				else
				{
					FrontLeftWheel.brakeTorque = 0;
					FrontRightWheel.brakeTorque = 0;
					BackLeftWheel.brakeTorque = 0;
					BackRightWheel.brakeTorque = 0;
					variables_globales.frenando = 0;
				}
			}
		}
		else
		{
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			BackLeftWheel.brakeTorque = 0;
			BackRightWheel.brakeTorque = 0;
			variables_globales.frenando = 0;
		}
	}
	/// <summary>
	/// Restores the last checkpoint's position and rotation.
	/// </summary>
	public virtual IEnumerator reinicia_posicion()
	{
		// transform.position returns a copy, so each axis is changed on the copy and assigned
		// back.
		Vector3 posicion = transform.position;
		posicion.x = variables_globales.pos_x;
		transform.position = posicion;
		posicion = transform.position;
		posicion.y = variables_globales.pos_y;
		transform.position = posicion;
		posicion = transform.position;
		posicion.z = variables_globales.pos_z;
		transform.position = posicion;
		transform.rotation = new Quaternion(variables_globales.rot_x, variables_globales.rot_y, variables_globales.rot_z, variables_globales.rot_w);
		// Zeroing the velocities and holding the body kinematic for 0.5 seconds stops the car from
		// keeping its old momentum after the teleport.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().Sleep();
		GetComponent<Rigidbody>().Sleep();
		GetComponent<Rigidbody>().Sleep();
		yield return new WaitForSeconds(0.5f);
		GetComponent<Rigidbody>().isKinematic = false;
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		// Each tag is checked separately, so one collider triggers every branch whose tag matches.
		if (other.gameObject.tag == "COCHE1")
		{
			print("TOCADO");
			other.GetComponent<AudioSource>().Play();
		}
		if (other.gameObject.tag == "LOOPING")
		{
			camara_2.gameObject.active = true;
		}
		if (other.gameObject.tag == "LOOPING_SALE")
		{
			camara_2.gameObject.active = false;
		}
		if (other.gameObject.tag == "WAYPOINT")
		{
			// Overwrites the pose that reinicia_posicion restores, so the car respawns at the last
			// waypoint touched.
			variables_globales.pos_x = transform.position.x;
			variables_globales.pos_y = transform.position.y;
			variables_globales.pos_z = transform.position.z;
			variables_globales.rot_x = transform.rotation.x;
			variables_globales.rot_y = transform.rotation.y;
			variables_globales.rot_z = transform.rotation.z;
			variables_globales.rot_w = transform.rotation.w;
		}
		SmoothFollow seguimiento;
		if (other.gameObject.tag == "META")
		{
			// Marks the timer as stopped and disables SmoothFollow, so the camera stops tracking
			// the car at the finish.
			CRONOMETRO.cronometro_parado = 1;
			seguimiento = (SmoothFollow)Camera.main.GetComponent("SmoothFollow");
			seguimiento.enabled = false;
			if (UnityBuiltins.parseInt(CRONOMETRO.tiempo_cronometro) < UnityBuiltins.parseInt(CRONOMETRO.tiempo_cronometro_mejor))
			{
			}
		}
	}
	/// <summary>
	/// Upshifts when EngineRPM is at least MaxEngineRPM, taking the lowest gear whose wheel rpm
	/// times ratio is below the maximum. Downshifts when EngineRPM is at most MinEngineRPM, taking
	/// the highest gear whose product is above the minimum. If no gear qualifies, CurrentGear is
	/// unchanged.
	/// </summary>
	public virtual void ShiftGears()
	{
		int marcha;
		if (!(EngineRPM < MaxEngineRPM))
		{
			marcha = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++)
			{
				if (!(FrontLeftWheel.rpm * GearRatio[i] >= MaxEngineRPM))
				{
					marcha = i;
					break;
				}
			}
			CurrentGear = marcha;
		}
		if (!(EngineRPM > MinEngineRPM))
		{
			marcha = CurrentGear;
			for (int j = GearRatio.Length - 1; j >= 0; j--)
			{
				if (!(FrontLeftWheel.rpm * GearRatio[j] <= MinEngineRPM))
				{
					marcha = j;
					break;
				}
			}
			CurrentGear = marcha;
		}
		// Publishes the speed as wheel rpm / 12 and the gear as a 1-based number for other
		// scripts.
		variables_globales.km = UnityBuiltins.parseInt(FrontLeftWheel.rpm / 12);
		variables_globales.marcha = CurrentGear + 1;
	}
}
