/*
 * Drives the race scenes with the example's commands and checks what the scripts leave behind:
 * lights and clock, the finish and its saved times, torque, steering, gears and brakes, trigger
 * zones, the follow camera, the wheels and the labels. Correr starts a scene with the fresh state
 * that Prueba sets, Orden feeds more commands to that same scene and returns only what they
 * printed, and the assertions read objects by name and the scripts' statics.
 */
using UnityEngine;
using Xunit;

// The race scenes, "race" (phone controls) and "race_pc" (keyboard).
public class CarreraTests : Prueba
{
	// The clock starts 4 s after the scene; before that the lights switch and AUDIO2 beeps.
	[Fact]
	public void Semaforo_y_reloj()
	{
		Correr("race", "wait 1.5");
		Assert.False(Objeto("rojo").active);
		Assert.True(Objeto("verde").active);
		Assert.False(Sonido("CRONOMETRO").isPlaying);
		Orden("wait 1");
		Assert.True(Sonido("CRONOMETRO").isPlaying);
		// 4.6 s in all leaves the clock about half a second past its start; with no saved best the
		// label shown is 00:19:0700.
		var pantalla = Orden("wait 2.1\nshow");
		Assert.False(Objeto("verde").active);
		Assert.True(Objeto("rojo").active && Objeto("amarillo").active);
		Assert.Matches(@"label: 00:00:5\d\.\d\d\n", pantalla);
		Assert.Contains("label: 00:19:0700\n", pantalla);
	}

	// Minutes and seconds roll over; in multiplayer the best time shown is the multiplayer one.
	[Fact]
	public void Reloj_multijugador_pasado_el_minuto()
	{
		// 65.5 s less the 4 s countdown is about 61.5 s, shown as 01:01 and the hundredths.
		var pantalla = Correr("race", "set normal_multiplayer 1\nset mejor_tiempo_multijugador_formateado 00:45:0000\nwait 65.5\nshow");
		Assert.Matches(@"label: 01:01:4\d\.\d\d\n", pantalla);
		Assert.Contains("label: 00:45:0000\n", pantalla);
		Assert.DoesNotContain("label: 00:19:0700", pantalla);
	}

	[Fact]
	public void Meta_con_mejor_tiempo()
	{
		// With no saved time, a finish about a second into the race is a best: its digits and
		// formatted text are saved and track 002 unlocks.
		var pantalla = Correr("race", "set usuario ana\nset password secreta\nwait 5\nenter META\nwait 0.02\nshow");
		Assert.Equal(1, CRONOMETRO.cronometro_parado);
		Assert.False(Objeto("Main Camera").GetComponent<SmoothFollow>().enabled);
		Assert.Contains("label: CONGRATULATIONS You have exceeded your best time on this track", pantalla);
		Assert.Equal(CRONOMETRO.tiempo_cronometro, PlayerPrefs.GetString("MiTiempo_pista001"));
		Assert.StartsWith("00:00:9", PlayerPrefs.GetString("Tiempo_pista001con_formato"));
		Assert.Equal("1", PlayerPrefs.GetString("Desbloqueo_pista002"));
		// EXIT hands Login_usuario validacion 12 and the user and password set at the start.
		Assert.Contains("load level Login_usuario", Orden("click EXIT\nwait 0.02\nshow"));
		Assert.Equal(12, DB_comprueba_usuario_libre.validacion);
		Assert.Equal("ana", DB_comprueba_usuario_libre.usuario);
		Assert.Equal("secreta", DB_comprueba_usuario_libre.password);
	}

	[Fact]
	public void Meta_mas_lenta_no_graba()
	{
		// A saved best shown as 00:00:01.00 beats this finish, so nothing is overwritten and track
		// 002 stays locked.
		PlayerPrefs.SetString("MiTiempo_pista001", "00000100");
		PlayerPrefs.SetString("Tiempo_pista001con_formato", "00:00:01.00");
		var pantalla = Correr("race", "wait 5\nenter META\nwait 0.1\nshow");
		Assert.DoesNotContain("CONGRATULATIONS", pantalla);
		Assert.Equal("00000100", PlayerPrefs.GetString("MiTiempo_pista001"));
		Assert.Equal("", PlayerPrefs.GetString("Desbloqueo_pista002"));
	}

	// The pedal sets the torque at once; each frame reapplies torque and steering only once the
	// countdown has ended.
	[Fact]
	public void Conduccion_movil()
	{
		// During the countdown the pedal already gives 1400 / 4 = 350 but the tilt does not steer;
		// afterwards each frame sets 500 / 2.5 = 200, a steer of 5.775 and a pitch of about 3.433.
		Correr("race", "wait 1\ntilt -0.5\nsend Pasa_acelerador 1\nrpm 900\nwait 1");
		Assert.Equal(1400 / 4f, Rueda("FrontLeftWheel").motorTorque);
		Assert.Equal(0, Rueda("FrontRightWheel").steerAngle);
		Orden("wait 3");
		Assert.Equal(500 / 2.5f, Rueda("FrontRightWheel").motorTorque);
		Assert.Equal(5.5f * 0.5f * 2.1f, Rueda("FrontLeftWheel").steerAngle, 4);
		Assert.Equal(900 * 2.5f / 675 + 0.1f, Sonido("coche").pitch, 4);
		Assert.Equal(0.5f, Sonido("coche").volume);
		Orden("key space\nwait 0.02");
		Assert.Equal("0", Application.levelRequested);
	}

	[Fact]
	public void Conduccion_teclado()
	{
		PlayerPrefs.SetString("MiTiempo_pista001", "00150000");
		// Vertical 1 gives 200 of torque, and Horizontal 0.5 a steer of 7.5 × 0.5 = 3.75.
		Correr("race_pc", "wait 4.5\naxis Vertical 1\naxis Horizontal 0.5\nrpm 900\nwait 0.1");
		Assert.Equal(500 / 2.5f, Rueda("FrontLeftWheel").motorTorque);
		Assert.Equal(7.5f * 0.5f, Rueda("FrontRightWheel").steerAngle);
		Orden("hold DownArrow\nwait 0.02");
		Assert.Equal(130, Rueda("BackLeftWheel").brakeTorque);
		Assert.Equal(1, variables_globales.frenando);
		Orden("release DownArrow\nwait 0.02");
		Assert.Equal(0, Rueda("BackLeftWheel").brakeTorque);
		// With no waypoint passed, X turns the car back to identity.
		Objeto("coche").transform.rotation = Quaternion.Euler(0, 180, 0);
		Orden("key x\nwait 0.02");
		Assert.Equal(Quaternion.identity, Objeto("coche").transform.rotation);
		// Space restarts the clock at the current time; N then empties PlayerPrefs, the best saved
		// before the scene included.
		Orden("key space\nwait 0.02");
		Assert.Equal("0", Application.levelRequested);
		Assert.Equal(Time.time, CRONOMETRO.startTime, 2);
		Orden("key n\nwait 0.02");
		Assert.Empty(PlayerPrefs.keys);
	}

	// With turbo on, a gear change leaves the engine torque as it was.
	[Theory]
	[InlineData(1, 1400)]
	[InlineData(0, 500)]
	public void Turbo(int turbo, float par)
	{
		// Rpm 300 then 900 ends in gear 2; turbo keeps 1400 / 2.5 = 560, without it the torque is
		// 500 / 2.5 = 200.
		Correr("race", $"wait 4.5\nsend Pasa_acelerador 1\nrpm 300\nwait 0.1\nsend Pasa_turbo {turbo}\nrpm 900\nwait 0.1");
		Assert.Equal(2, variables_globales.marcha);
		Assert.Equal(par / 2.5f, Rueda("FrontLeftWheel").motorTorque);
	}

	// Speed is rpm / 12; inside a band the band's gear wins, outside ShiftGears' choice stands.
	[Theory]
	[InlineData(720, 2)]   // 60: band of gear 1
	[InlineData(2700, 5)]  // 225: band of gear 4
	[InlineData(600, 1)]   // exactly 50: no band, ShiftGears keeps gear 0
	[InlineData(1260, 3)]  // 105: no band, ShiftGears picks the lowest ratio under the max, 1.8
	[InlineData(3600, 1)]  // 300: no ratio keeps it under the max, so the gear stays
	public void Marchas(float rpm, int marcha)
	{
		Correr("race", $"wait 0.1\nrpm {rpm}\nwait 0.1");
		Assert.Equal(marcha, variables_globales.marcha);
		Assert.Equal((int)(rpm / 12), variables_globales.km);
	}

	[Theory]
	[InlineData(-1, 900, 130, 1)]
	[InlineData(-1, 300, 100, 0)]
	[InlineData(-1, 600, 0, 0)]
	[InlineData(1, 900, 0, 0)]
	public void Frenos(float pedal, float rpm, float freno, int frenando)
	{
		// Each row: pedal, rpm, expected back-wheel brake torque and frenando flag.
		Correr("race", $"rpm {rpm}\nsend Pasa_acelerador {pedal}\nwait 0.1");
		Assert.Equal(freno, Rueda("BackRightWheel").brakeTorque);
		Assert.Equal(frenando, variables_globales.frenando);
	}

	[Fact]
	public void Disparadores_del_coche()
	{
		Correr("race", "wait 0.1");
		var coche = Objeto("coche").transform;
		// WAYPOINT stores this pose; X after moving the car restores it and keeps the body
		// kinematic for less than the next half second.
		coche.position = new Vector3(3, 0, 40);
		coche.rotation = Quaternion.Euler(0, 90, 0);
		Orden("enter WAYPOINT");
		coche.position = new Vector3(9, 1, 80);
		coche.rotation = Quaternion.Euler(0, 180, 0);
		Orden("key x\nwait 0.1");
		Assert.Equal("(3.00, 0.00, 40.00)", coche.position.ToString());
		Assert.Equal("(0.00, 90.00, 0.00)", coche.eulerAngles.ToString());
		Assert.True(coche.rigidbody.isKinematic);
		Orden("wait 0.5");
		Assert.False(coche.rigidbody.isKinematic);
		Orden("enter LOOPING");
		Assert.True(Objeto("camara_2").active);
		Orden("enter LOOPING_SALE");
		Assert.False(Objeto("camara_2").active);
		Orden("enter COCHE1");
		Assert.True(Sonido("enemigo").isPlaying);
	}

	[Fact]
	public void Camara_de_seguimiento()
	{
		Correr("race", "wait 0.1");
		// After 0.1 s the camera has turned only part way; after 3 s it sits 5 units behind on x,
		// since yaw 90 points the car along +x.
		Objeto("coche").transform.rotation = Quaternion.Euler(0, 90, 0);
		Orden("wait 0.1");
		float guinada = Objeto("Main Camera").transform.eulerAngles.y;
		Assert.InRange(guinada, 1, 89);
		Orden("wait 3");
		var camara = Objeto("Main Camera").transform;
		Assert.Equal(-5, camara.position.x, 3);
		Assert.Equal(0, camara.position.z, 3);
		Assert.Equal(90, camara.eulerAngles.y, 1);
	}

	[Fact]
	public void Ruedas_visuales()
	{
		// The wheel rests at 0.2 with no ground and at 0.35 on PISTA, where 100 rpm spins it to 48
		// degrees about x.
		Correr("race", "wait 0.1");
		var rueda = Objeto("rueda_FrontLeftWheel").transform;
		Assert.Equal(0.2f, rueda.position.y, 4);
		Orden("ground PISTA\nrpm 100\nwait 0.1");
		Assert.Equal(0.35f, rueda.position.y, 4);
		Assert.Equal(4 * 100 * 6 * 0.02f, rueda.eulerAngles.x, 2);
		Orden("send Pasa_acelerador -1\nrpm 900\nwait 0.02");
		Assert.True(rueda.audio.isPlaying);
		Orden("send Pasa_acelerador 0\nwait 0.02");
		Assert.False(rueda.audio.isPlaying);
		Orden("slip 4\nwait 0.02");
		Assert.True(rueda.audio.isPlaying);
		Orden("slip 0\nwait 0.02");
		Assert.False(rueda.audio.isPlaying);
		// Turned by the steer angle about the vertical, whatever its spin.
		Orden("wait 4.5\ntilt -0.5\nwait 0.02");
		// Turning the x axis by a about the vertical gives (cos a, 0, −sin a), so z is −sin a
		// whatever the spin.
		var eje = rueda.rotation * new Vector3(1, 0, 0);
		Assert.Equal(-System.Math.Sin(Rueda("FrontLeftWheel").steerAngle * System.Math.PI / 180), eje.z, 4);
		Assert.NotEqual(0, eje.z);
	}

	[Fact]
	public void Ruedas_tocan_pista_y_salto()
	{
		// SALTO raises the car's mass from 1 to 50000.
		Correr("race", "wait 0.1\nenter PISTA");
		Assert.True(Sonido("rueda_BackLeftWheel").isPlaying);
		Assert.Equal(1, Objeto("coche").rigidbody.mass);
		Orden("enter SALTO");
		Assert.Equal(50000, Objeto("coche").rigidbody.mass);
	}

	[Fact]
	public void Marcadores_en_pantalla()
	{
		// 720 rpm shows speed 60 and gear 2; after META the speed label is gone.
		var pantalla = Correr("race", "set pais_elegido_para_competir 34\nset nombre_pais_elegido_para_competir SPAIN\nrpm 720\nwait 4.5\nshow");
		Assert.Contains("label: 60\nlabel: 2\n", pantalla);
		Assert.Contains("label: YOU ARE COMPETITION IN PAIS_PK :34\nlabel: YOU ARE COMPETITION IN SPAIN\n", pantalla);
		Assert.DoesNotContain("label: 60\n", Orden("enter META\nwait 0.02\nshow"));
	}

	[Fact]
	public void Esferas_de_waypoints()
	{
		// The waypoint gizmos lie every 50 units along z.
		var pantalla = Correr("race", "wait 0.02\nshow");
		Assert.Contains("sphere at (0.00, 0.00, 0.00)\nsphere at (0.00, 0.00, 50.00)\nsphere at (0.00, 0.00, 100.00)\nsphere at (0.00, 0.00, 150.00)\n", pantalla);
	}
}
