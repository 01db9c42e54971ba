// The example: it does the engine's and the editor's part and no more. It builds a scene's objects as
// the editor wired them, then reads commands, one a line, until the input ends: it feeds input, runs
// the frames on the stand-in engine, and prints what the screen shows. README.md lists the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Programa
{
	/// <summary>
	/// Seconds of game time per frame, so "wait 1" runs Math.Round(1 / 0.02) = 50 frames.
	/// </summary>
	const float Paso = 0.02f;
	readonly TextWriter salida;
	/// <summary>
	/// The scene's main script, which "send" messages reach; in the race it is the script added to
	/// the car.
	/// </summary>
	MonoBehaviour principal;
	GameObject coche;
	/// <summary>
	/// Empty until the race builds them, so "rpm" and "slip" loop over nothing in other scenes.
	/// </summary>
	GameObject[] ruedas = new GameObject[0];
	WheelCollider[] colliders = new WheelCollider[0];

	/// <summary>
	/// With no argument the scene is "race".
	/// </summary>
	public static void Main(string[] args) => Ejecutar(args.FirstOrDefault() ?? "race", Console.In, Console.Out);

	public static void Ejecutar(string escena, TextReader entrada, TextWriter salida)
	{
		var programa = new Programa(escena, salida);
		// Each line is trimmed before it runs, and reading stops when ReadLine returns null at the
		// end of input.
		for (string linea; (linea = entrada.ReadLine()) != null;) programa.Orden(linea.Trim());
	}

	static GameObject Objeto(string nombre, string tag, params Type[] tipos)
	{
		var o = new GameObject(nombre);
		// A null tag keeps the GameObject's default tag, "Untagged".
		if (tag != null) o.tag = tag;
		foreach (var tipo in tipos) o.AddComponent(tipo);
		return o;
	}

	public Programa(string escena, TextWriter salida)
	{
		// The invariant culture makes float.Parse and the printed numbers use a dot, whatever the
		// machine's settings.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		this.salida = salida;
		// Clears the objects, coroutines, time and input, so each Programa starts from an empty
		// scene.
		Engine.Reset();
		if (escena == "race" || escena == "race_pc")
		{
			Carrera(escena == "race" ? typeof(PlayerCar_Script) : typeof(PlayerCar_Script_pc));
			return;
		}
		// A server page's scene: its script, and a GUIText object for each object that it names.
		var tipo = typeof(CRONOMETRO).Assembly.GetType(escena) ?? throw new ArgumentException("no such scene: " + escena);
		principal = (MonoBehaviour)Objeto(escena, null).AddComponent(tipo);
		// Each public field of type GameObject or GUIText gets a new object named after the field,
		// carrying a GUIText; a GUIText field gets the component and a GameObject field gets the
		// object.
		foreach (var campo in tipo.GetFields().Where(c => c.FieldType == typeof(GameObject) || c.FieldType == typeof(GUIText)))
		{
			var texto = Objeto(campo.Name, null, typeof(GUIText));
			campo.SetValue(principal, campo.FieldType == typeof(GUIText) ? texto.guiText : texto);
		}
	}

	// The race: the car with its wheels, the cameras, the clock with its lights, the HUD and the
	// waypoints. The car is built before the clock, so that the clock's Start comes after the car's.
	void Carrera(Type tipo)
	{
		var enemigo = Objeto("enemigo", "COCHE1", typeof(Collider), typeof(AudioSource));
		var sonido_enemigo = Objeto("sonido_enemigo", null, typeof(AudioSource));
		coche = Objeto("coche", "Player", typeof(Rigidbody), typeof(AudioSource));
		string[] nombres = { "FrontLeftWheel", "FrontRightWheel", "BackLeftWheel", "BackRightWheel" };
		colliders = nombres.Select((nombre, i) =>
		{
			var o = Objeto(nombre, null, typeof(WheelCollider));
			o.transform.parent = coche.transform;
			// Even indexes go left (x -0.8) and the first two go front (z 1.3), so BackRightWheel,
			// index 3, sits at (0.8, 0.4, -1.3).
			o.transform.position = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.4f, i < 2 ? 1.3f : -1.3f);
			return o.GetComponent<WheelCollider>();
		}).ToArray();
		var marca_derrape = Objeto("marca_derrape", null);
		marca_derrape.active = false;
		ruedas = colliders.Select(c =>
		{
			var o = Objeto("rueda_" + c.gameObject.name, null, typeof(WheelAlignment_Script_con_snd), typeof(Rueda_toca_suelo), typeof(Rueda_toca_suelo_gravedad), typeof(AudioSource));
			o.GetComponent<WheelAlignment_Script_con_snd>().CorrespondingCollider = c;
			o.GetComponent<WheelAlignment_Script_con_snd>().SlipPrefab = marca_derrape;
			o.GetComponent<Rueda_toca_suelo_gravedad>().coche = coche;
			return o;
		}).ToArray();
		var camara = Objeto("Main Camera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(SmoothFollow));
		camara.GetComponent<SmoothFollow>().target = coche.transform;
		var camara_2 = Objeto("camara_2", null, typeof(Camera));
		camara_2.active = false;

		// dynamic because the type is one of two scripts; the fields below are bound by name at
		// run time, so a field that type lacks throws only when it is set.
		dynamic script = principal = (MonoBehaviour)coche.AddComponent(tipo);
		script.enemigo = enemigo;
		script.Ruedasonido = ruedas[0];
		script.Colliderpistasonido = ruedas[1];
		script.Ruedasonido_enemigo = sonido_enemigo;
		script.Colliderpistasonido_enemigo = sonido_enemigo;
		script.FrontLeftWheel = colliders[0];
		script.FrontRightWheel = colliders[1];
		script.BackLeftWheel = colliders[2];
		script.BackRightWheel = colliders[3];
		script.camara_2 = camara_2.GetComponent<Camera>();
		script.coche_principal = coche;
		script.GearRatio = new[] { 4f, 2.5f, 1.8f, 1.4f, 1.1f };

		var crono = Objeto("CRONOMETRO", null, typeof(CRONOMETRO), typeof(AudioSource)).GetComponent<CRONOMETRO>();
		crono.AUDIO2 = crono.audio;
		// Each light is a field of CRONOMETRO found by name, given an empty object.
		foreach (var luz in new[] { "rojo", "amarillo", "verde", "rojo2", "amarillo2", "verde2" })
			typeof(CRONOMETRO).GetField(luz).SetValue(crono, Objeto(luz, null));
		Objeto("variables_globales", null, typeof(variables_globales));
		Objeto("datos_guis_multiplayer", null, typeof(datos_guis_multiplayer));
		var waypoints = Objeto("waypoints", null, typeof(DrawWaypointGizmos_Script));
		// Three waypoints tagged WAYPOINT, 50 units apart along z: at 50, 100 and 150.
		for (int i = 1; i <= 3; i++)
		{
			var w = Objeto("waypoint" + i, "WAYPOINT", typeof(Collider));
			w.transform.parent = waypoints.transform;
			w.transform.position = new Vector3(0, 0, 50 * i);
		}
	}

	// The object with that tag, or a new one with a trigger and a sound.
	static GameObject PorTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag) ?? Objeto(tag.ToLower(), tag, typeof(Collider), typeof(AudioSource));

	public void Orden(string linea)
	{
		// At most three parts: the command, a, and b, which keeps any later spaces; "axis
		// Horizontal -1" gives a = "Horizontal" and b = "-1", and a missing part is null.
		var p = linea.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		// resto is everything after the command, so button texts and typed text may hold spaces.
		string a = p.ElementAtOrDefault(1), b = p.ElementAtOrDefault(2), resto = linea.Substring(p[0].Length).Trim();
		switch (p[0])
		{
			case "set":
				var campo = typeof(variables_globales).GetField(a);
				// The name must be a public static field of variables_globales; the text is
				// converted to that field's type, as in "set pista_actual 002".
				campo.SetValue(null, Convert.ChangeType(b, campo.FieldType));
				break;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(a) / Paso); i > 0; i--) Engine.Frame(Paso);
				break;
			// A key counts as down for one frame only, since each frame clears keysDown; a held
			// key stays until "release".
			case "key": Input.keysDown.Add(a); break;
			case "hold": Input.keysHeld.Add(a); break;
			case "release": Input.keysHeld.Remove(a); break;
			case "axis": Input.axes[a] = float.Parse(b); break;
			case "tilt": Input.acceleration = new Vector3(0, float.Parse(a), 0); break;
			// The method named a is called with the float b on every script of the main object.
			case "send": Engine.SendMessage(principal.gameObject, a, float.Parse(b)); break;
			case "rpm": foreach (var c in colliders) c.rpm = float.Parse(a); break;
			case "slip": foreach (var c in colliders) c.sidewaysSlip = float.Parse(a); break;
			// "none" removes the ground, so every wheel's raycast then misses.
			case "ground": Physics.ground = a == "none" ? null : PorTag(a).GetComponent<Collider>(); break;
			case "enter":
				var otro = PorTag(a).GetComponent<Collider>();
				// The car gets OnTriggerEnter first, then each wheel object.
				foreach (var o in ruedas.Prepend(coche)) Engine.SendMessage(o, "OnTriggerEnter", otro);
				break;
			// The button with this text reports pressed in the next frame's OnGUI only, since the
			// frame clears the set afterwards.
			case "click": GUI.pressed.Add(resto); break;
			// Every text field returns this text from then on.
			case "type": GUI.typed = resto; break;
			case "show": Mostrar(); break;
			// Unknown commands are printed, and the reading goes on.
			default: salida.WriteLine("unknown command: " + linea); break;
		}
	}

	// What the last frame showed: the objects with their state, the GUI, the gizmos, the saved
	// PlayerPrefs and the level asked for.
	void Mostrar()
	{
		foreach (var o in Engine.objects)
		{
			var linea = $"{o.name}{(o.active ? "" : " (inactive)")} at {o.transform.position} rot {o.transform.eulerAngles}";
			foreach (var c in o.components)
				linea += c switch
				{
					AudioSource s => $", sound {(s.isPlaying ? "playing" : "stopped")} volume {s.volume} pitch {s.pitch}",
					WheelCollider w => $", torque {w.motorTorque} brake {w.brakeTorque} steer {w.steerAngle}",
					Rigidbody r => $", mass {r.mass}",
					GUIText g => $", text \"{g.text}\"",
					Behaviour s when !s.enabled => $", {s.GetType().Name} off",
					_ => ""
				};
			salida.WriteLine(linea);
		}
		// GUI.drawn is cleared before each frame's OnGUI, so only the last frame's drawing shows.
		GUI.drawn.ForEach(salida.WriteLine);
		Gizmos.spheres.ForEach(p => salida.WriteLine("sphere at " + p));
		foreach (var k in PlayerPrefs.keys) salida.WriteLine($"pref {k.Key} = {k.Value}");
		if (Application.levelRequested != null) salida.WriteLine("load level " + Application.levelRequested);
	}
}
