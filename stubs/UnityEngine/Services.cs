// Stand-in for the Unity engine's services (Time, Input, Application, Screen, PlayerPrefs, GUI, Gizmos,
// WWW, WaitForSeconds): only the members that the game's scripts call. Nothing is rendered: GUI and
// Gizmos keep what each frame draws, and Input answers what the host has set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { DownArrow }

	public static class Input
	{
		public static readonly HashSet<string> keysDown = new HashSet<string>(), keysHeld = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; set; }
		public static bool GetKeyDown(string name) => keysDown.Contains(name);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key.ToString());
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	public static class Application
	{
		// The level last asked for; nothing is loaded.
		public static string levelRequested;
		public static void LoadLevel(int index) => levelRequested = index.ToString();
		public static void LoadLevel(string name) => levelRequested = name;
	}

	// 800 x 480.
	public static class Screen
	{
		public static int height => 480;
	}

	// Kept in a file outside the game's folder, so that the next run sees them.
	public static class PlayerPrefs
	{
		static string archivo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "carreras", "PlayerPrefs.txt");
		static Dictionary<string, string> claves;

		public static string file
		{
			get => archivo;
			set { archivo = value; claves = null; }
		}

		static Dictionary<string, string> Claves => claves ??= File.Exists(archivo)
			? File.ReadAllLines(archivo).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static IReadOnlyDictionary<string, string> keys => Claves;

		public static string GetString(string key) => Claves.TryGetValue(key, out string v) ? v : "";

		public static void SetString(string key, string value)
		{
			Claves[key] = value;
			Guardar();
		}

		public static void DeleteAll()
		{
			claves = new Dictionary<string, string>();
			Guardar();
		}

		static void Guardar()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(archivo));
			File.WriteAllLines(archivo, claves.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		// What this frame drew, a line each; the buttons that the host pressed for the next frame;
		// what the host typed, which text fields give back from then on.
		public static readonly List<string> drawn = new List<string>();
		public static readonly HashSet<string> pressed = new HashSet<string>();
		public static string typed;

		public static void DrawTexture(Rect position, Texture2D image) => drawn.Add("texture");
		public static void Label(Rect position, string text) => drawn.Add("label: " + text);
		public static void Box(Rect position, string text) => drawn.Add("box: " + text);
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("button: " + text);
			return pressed.Contains(text);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			text = typed ?? text;
			drawn.Add("field: " + text);
			return text;
		}
	}

	public static class Gizmos
	{
		public static readonly List<Vector3> spheres = new List<Vector3>();
		public static void DrawSphere(Vector3 center, float radius) => spheres.Add(center);
	}

	// A coroutine that yields one waits that long in game time.
	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// A plain HTTP GET, done by the time the constructor returns; the proxy comes from the standard
	// http_proxy setting, or from HttpClient.DefaultProxy.
	public class WWW
	{
		public readonly string text = "", error;

		public WWW(string url)
		{
			try
			{
				using var cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				using var respuesta = cliente.GetAsync(url).GetAwaiter().GetResult();
				text = respuesta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!respuesta.IsSuccessStatusCode) error = (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}
}
