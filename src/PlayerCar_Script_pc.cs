/*
 * Drives the player's car each frame. It reads the keyboard, picks a gear from the front-left
 * wheel's speed, and sets motor torque, steering and brakes on the four WheelColliders. It also
 * sets the engine sound's pitch from the computed engine rpm. A respawn pose is kept in static
 * fields of variables_globales: it is saved at Start and at each WAYPOINT trigger, and the x-key
 * coroutine restores it. Speed, gear and braking state go back out through variables_globales for
 * other scripts. CRONOMETRO fields hold throttle and steering until the countdown reaches zero and
 * stop the timer at the META trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class PlayerCar_Script_pc : MonoBehaviour
{
	private int turbo;

	public GameObject enemigo;

	private float startTime;

	public GameObject Ruedasonido;

	public GameObject Ruedasonido_enemigo;

	public GameObject Colliderpistasonido;

	public GameObject Colliderpistasonido_enemigo;

	public AudioSource AUDIO2;

	public WheelCollider FrontLeftWheel;

	public WheelCollider FrontRightWheel;

	public WheelCollider BackLeftWheel;

	public WheelCollider BackRightWheel;

	public int prueba;

	public Camera camara_2;

	public GameObject coche_principal;

	public float[] GearRatio;

	public int CurrentGear;

	public float EngineTorque;

	public float MaxEngineRPM;

	public float MinEngineRPM;

	private float EngineRPM;

	public float fuerza_volante;

	public float valor_recogido;

	private float acel_x;

	public Texture2D revoluciones;

	private SmoothFollow seguimiento_camara;

	private float contador;

	private float contador2;

	private float countStartTime;

	private int startCounting;

	private int valor_contador_inicio;

	private int incioscript;

	public PlayerCar_Script_pc()
	{
		EngineTorque = 1150f;
		MaxEngineRPM = 3000f;
		MinEngineRPM = 1000f;
		fuerza_volante = 10f;
		contador = 10f;
		contador2 = 10f;
		valor_contador_inicio = 1000;
	}

	public virtual void Start()
	{
		// The spawn point is the first checkpoint, so a reset before any waypoint returns here.
		variables_globales.pos_x = transform.position.x;
		variables_globales.pos_y = transform.position.y;
		variables_globales.pos_z = transform.position.z;
		variables_globales.rot_x = transform.rotation.x;
		variables_globales.rot_y = transform.rotation.y;
		variables_globales.rot_z = transform.rotation.z;
		variables_globales.rot_w = transform.rotation.w;
		// Lowering the local center of mass to y = -1.4 makes the body harder to roll over.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -1.4f;
		rigidbody.centerOfMass = centerOfMass;
		// Stored volumes use a 0–10 scale and AudioSource.volume uses 0–1, so for example a
		// setting of 7 becomes 0.7.
		Camera.main.audio.volume = variables_globales.vol_musica / 10f;
		audio.volume = variables_globales.vol_efectos / 10f;
		enemigo.audio.volume = variables_globales.vol_efectos / 10f;
		Ruedasonido.audio.volume = variables_globales.vol_efectos / 10f;
		Colliderpistasonido.audio.volume = variables_globales.vol_efectos / 10f;
		Colliderpistasonido_enemigo.audio.volume = variables_globales.vol_efectos / 10f;
		Ruedasonido_enemigo.audio.volume = variables_globales.vol_efectos / 10f;
		// Clears the stopped flag that the META trigger sets, so the timer runs for this run.
		CRONOMETRO.cronometro_parado = 0;
	}

	public virtual void previsualiza_pista()
	{
	}

	public virtual void Pasa_acelerador(float valor)
	{
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			// Besides reloading scene 0, this resets the stopwatch text to "0" and restarts its
			// start time at the current time.
			Application.LoadLevel(0);
			CRONOMETRO.cronometro_parado = 0;
			CRONOMETRO.cronometro_parado = 1;
			CRONOMETRO.tiempo_cronometro_con_formato = "0";
			CRONOMETRO.tiempo_cronometro = "0";
			CRONOMETRO.cronometro_parado = 0;
			CRONOMETRO.startTime = Time.time;
		}
		if (Input.GetKeyDown("n"))
		{
			PlayerPrefs.DeleteAll();
		}
		if (Input.GetKeyDown("x"))
		{
			StartCoroutine_Auto(reinicia_posicion());
		}
		// Engine rpm is the mean of the two front wheels times the current gear's ratio. For
		// example, 600 and 600 rpm at ratio 4 gives 2400. GearRatio must have an entry at
		// CurrentGear.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2f * GearRatio[CurrentGear];
		ShiftGears();
		// rpm/12 is the same speed figure published as km. These open bands override ShiftGears'
		// choice: (0,50) gives gear 0, (50,100) gear 1, (110,160) gear 2, (160,215) gear 3 and
		// (215,250) gear 4. Exact edges, the 100–110 gap, 250 and above, and zero or reverse all
		// keep the earlier gear. For example, 1500 rpm gives 125, which is gear 2.
		if (!(FrontLeftWheel.rpm / 12f >= 50f) && !(FrontLeftWheel.rpm / 12f <= 0f))
		{
			CurrentGear = 0;
		}
		if (!(FrontLeftWheel.rpm / 12f >= 100f) && !(FrontLeftWheel.rpm / 12f <= 50f))
		{
			CurrentGear = 1;
		}
		if (!(FrontLeftWheel.rpm / 12f >= 160f) && !(FrontLeftWheel.rpm / 12f <= 110f))
		{
			CurrentGear = 2;
		}
		if (!(FrontLeftWheel.rpm / 12f >= 215f) && !(FrontLeftWheel.rpm / 12f <= 160f))
		{
			CurrentGear = 3;
		}
		if (!(FrontLeftWheel.rpm / 12f >= 250f) && !(FrontLeftWheel.rpm / 12f <= 215f))
		{
			CurrentGear = 4;
		}
		// Each gear sets its own torque and steering limit. Gear 5 can only come from ShiftGears,
		// and any other gear keeps the last values.
		if (CurrentGear == 0)
		{
			EngineTorque = 1400f;
			fuerza_volante = 15f;
		}
		if (CurrentGear == 1)
		{
			EngineTorque = 500f;
			fuerza_volante = 7.5f;
		}
		if (CurrentGear == 2)
		{
			EngineTorque = 350f;
			fuerza_volante = 3.85f;
		}
		if (CurrentGear == 3)
		{
			EngineTorque = 250f;
			fuerza_volante = 2.5f;
		}
		if (CurrentGear == 4)
		{
			EngineTorque = 235f;
			fuerza_volante = 2.2f;
		}
		if (CurrentGear == 5)
		{
			EngineTorque = 200f;
			fuerza_volante = 2f;
		}
		// The pitch is |EngineRPM|/675 + 0.1, capped at 5. For example, 2700 rpm gives 4.1.
		// EngineRPM here still uses the gear from before this frame's band check.
		audio.pitch = Mathf.Abs(EngineRPM / 25f / 27f) + 0.1f;
		if (!(audio.pitch <= 5f))
		{
			audio.pitch = 5f;
		}
		// During the countdown nothing is written, so the colliders keep their last torque and
		// steer angle.
		if (CRONOMETRO.cuenta_atras == 0)
		{
			// Torque is divided by the ratio and scaled by the vertical axis (−1 to 1), so a
			// negative axis drives backward. For example, 500 / 2 at full throttle gives 250.
			FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * Input.GetAxis("Vertical");
			FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * Input.GetAxis("Vertical");
			FrontLeftWheel.steerAngle = fuerza_volante * Input.GetAxis("Horizontal");
			FrontRightWheel.steerAngle = fuerza_volante * Input.GetAxis("Horizontal");
		}
		// With the down arrow held, a speed between 0 and 50 brakes at 100. Above 50 it brakes at
		// 130 and sets frenando to 1, which the wheel scripts use for the brake sound. At 0 or
		// below, or exactly 50, the brakes are released.
		if (!Input.GetKey(KeyCode.DownArrow))
		{
			FrontLeftWheel.brakeTorque = 0f;
			FrontRightWheel.brakeTorque = 0f;
			BackLeftWheel.brakeTorque = 0f;
			BackRightWheel.brakeTorque = 0f;
			variables_globales.frenando = 0;
		}
		else if (!(FrontLeftWheel.rpm / 12f >= 50f) && !(FrontLeftWheel.rpm / 12f <= 0f))
		{
			FrontLeftWheel.brakeTorque = 100f;
			FrontRightWheel.brakeTorque = 100f;
			BackRightWheel.brakeTorque = 100f;
			BackLeftWheel.brakeTorque = 100f;
			variables_globales.frenando = 0;
		}
		else if (!(FrontLeftWheel.rpm / 12f <= 50f))
		{
			FrontLeftWheel.brakeTorque = 130f;
			FrontRightWheel.brakeTorque = 130f;
			BackLeftWheel.brakeTorque = 130f;
			BackRightWheel.brakeTorque = 130f;
			variables_globales.frenando = 1;
		}
		else
		{
			FrontLeftWheel.brakeTorque = 0f;
			FrontRightWheel.brakeTorque = 0f;
			BackLeftWheel.brakeTorque = 0f;
			BackRightWheel.brakeTorque = 0f;
			variables_globales.frenando = 0;
		}  
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// The main camera must carry a SmoothFollow for the META branch. Turning it off freezes
		// the camera where it is at the finish.
		if (other.gameObject.tag == "COCHE1")
		{
			other.audio.Play();
		}
		if (other.gameObject.tag == "LOOPING")
		{
			camara_2.active = true;
		}
		if (other.gameObject.tag == "LOOPING_SALE")
		{
			camara_2.active = false;
		}
		if (other.gameObject.tag == "WAYPOINT")
		{
			variables_globales.pos_x = transform.position.x;
			variables_globales.pos_y = transform.position.y;
			variables_globales.pos_z = transform.position.z;
			variables_globales.rot_x = transform.rotation.x;
			variables_globales.rot_y = transform.rotation.y;
			variables_globales.rot_z = transform.rotation.z;
			variables_globales.rot_w = transform.rotation.w;
		}
		if (other.gameObject.tag == "META")
		{
			CRONOMETRO.cronometro_parado = 1;
			SmoothFollow smoothFollow = (SmoothFollow)Camera.main.GetComponent("SmoothFollow");
			smoothFollow.enabled = false;
		}
	}

	/// <summary>
	/// Restores the saved position and raw quaternion and zeroes both velocities. The body is then
	/// held kinematic for 0.5 s, so physics cannot move it before control returns.
	/// </summary>
	public virtual IEnumerator reinicia_posicion()
	{
		Vector3 position = transform.position;
		position.x = variables_globales.pos_x;
		transform.position = position;
		position = transform.position;
		position.y = variables_globales.pos_y;
		transform.position = position;
		position = transform.position;
		position.z = variables_globales.pos_z;
		transform.position = position;
		transform.rotation = new Quaternion(variables_globales.rot_x, variables_globales.rot_y, variables_globales.rot_z, variables_globales.rot_w);
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.isKinematic = true;
		rigidbody.Sleep();
		rigidbody.Sleep();
		rigidbody.Sleep();
		yield return new WaitForSeconds(0.5f);
		rigidbody.isKinematic = false;
	}

	/// <summary>
	/// At or above MaxEngineRPM, this picks the first gear from index 0 whose ratio times the
	/// front-left rpm falls below the maximum. For example, with a max of 3000, ratios [4,3,2] and
	/// 900 rpm, it picks gear 1 (2700). At or below MinEngineRPM, it scans down from the top for
	/// the first product above the minimum. If no gear fits, the gear is kept.
	/// </summary>
	public virtual void ShiftGears()
	{
		int newGear;
		if (!(EngineRPM < MaxEngineRPM))
		{
			newGear = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++)
			{
				if (!(FrontLeftWheel.rpm * GearRatio[i] >= MaxEngineRPM))
				{
					newGear = i;
					break;
				}
			}
			CurrentGear = newGear;
		}
		if (!(EngineRPM > MinEngineRPM))
		{
			newGear = CurrentGear;
			for (int j = GearRatio.Length - 1; j >= 0; j--)
			{
				if (!(FrontLeftWheel.rpm * GearRatio[j] <= MinEngineRPM))
				{
					newGear = j;
					break;
				}
			}
			CurrentGear = newGear;
		}
		// The published speed is rpm/12 as an integer, and the published gear is 1-based for
		// display.
		variables_globales.km = UnityBuiltins.parseInt(FrontLeftWheel.rpm / 12f);
		variables_globales.marcha = CurrentGear + 1;
	}
}
