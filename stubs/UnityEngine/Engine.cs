// The stand-in engine's frame loop, which the example and the tests share; it stands in for the
// Unity engine's player loop. Each frame, every enabled script on an active object gets Start (once,
// before its first Update), then Update, then the coroutines go on, then OnGUI and OnDrawGizmos.
// These methods are found by name, private ones too. An exception in one is printed, and the frame
// goes on, as the engine logs it and goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Rutina> rutinas = new List<Rutina>();
		static double reloj;
		static int cuadro;

		class Rutina
		{
			public IEnumerator pasos;
			public int cuadro;
			public float hasta;
		}

		// A new, empty scene at time 0, with no input.
		public static void Reset()
		{
			objects.Clear();
			rutinas.Clear();
			reloj = 0;
			cuadro = 0;
			Time.time = Time.deltaTime = 0;
			Input.keysDown.Clear();
			Input.keysHeld.Clear();
			Input.axes.Clear();
			Input.acceleration = Vector3.zero;
			GUI.drawn.Clear();
			GUI.pressed.Clear();
			GUI.typed = null;
			Gizmos.spheres.Clear();
			Application.levelRequested = null;
			Physics.ground = null;
		}

		public static void Frame(float deltaTime)
		{
			cuadro++;
			reloj += deltaTime;
			Time.time = (float)reloj;
			Time.deltaTime = deltaTime;
			var scripts = objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
			foreach (var s in scripts.Where(s => !s.started).ToList())
			{
				s.started = true;
				Llamar(s, "Start");
			}
			scripts.ForEach(s => Llamar(s, "Update"));
			foreach (var r in rutinas.Where(r => cuadro > r.cuadro && Time.time >= r.hasta).ToList()) Avanzar(r);
			GUI.drawn.Clear();
			scripts.ForEach(s => Llamar(s, "OnGUI"));
			GUI.pressed.Clear();
			Gizmos.spheres.Clear();
			scripts.ForEach(s => Llamar(s, "OnDrawGizmos"));
			Input.keysDown.Clear();
		}

		// The message to every script of the object that has a method of that name, as
		// OnTriggerEnter reaches them all.
		public static void SendMessage(GameObject o, string metodo, params object[] args) =>
			o.components.OfType<MonoBehaviour>().ToList().ForEach(s => Llamar(s, metodo, args));

		static void Llamar(MonoBehaviour s, string metodo, params object[] args)
		{
			try
			{
				s.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		// Runs at once up to the first yield, and goes on in a later frame: the next one, or the first
		// one after a WaitForSeconds has passed.
		public static void StartCoroutine(IEnumerator pasos) => Avanzar(new Rutina { pasos = pasos });

		static void Avanzar(Rutina r)
		{
			rutinas.Remove(r);
			try
			{
				if (!r.pasos.MoveNext()) return;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return;
			}
			r.cuadro = cuadro;
			r.hasta = r.pasos.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			rutinas.Add(r);
		}
	}
}
