using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game scripts share static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene of the example as a player would, with the statics that a new run of
// the game has and no saved PlayerPrefs, and feeds it the example's commands.
public abstract class Prueba
{
	static readonly string prefs = Path.GetTempFileName();
	Programa programa;
	readonly StringWriter salida = new StringWriter();

	protected Prueba()
	{
		PlayerPrefs.file = prefs;
		PlayerPrefs.DeleteAll();
		CRONOMETRO.cronometro_parado = 0;
		CRONOMETRO.cuenta_atras = 1;
		DB_comprueba_usuario_libre.validacion = 0;
		variables_globales.frenando = 0;
		variables_globales.normal_multiplayer = 0;
		variables_globales.pista_actual = "001";
	}

	// What the commands printed.
	protected string Correr(string escena, string ordenes = "")
	{
		programa = new Programa(escena, salida);
		return Orden(ordenes);
	}

	protected string Orden(string ordenes)
	{
		int antes = salida.GetStringBuilder().Length;
		foreach (var linea in ordenes.Split('\n')) programa.Orden(linea);
		return salida.ToString().Substring(antes);
	}

	protected static GameObject Objeto(string nombre) => Engine.objects.Last(o => o.name == nombre);
	protected static WheelCollider Rueda(string nombre) => Objeto(nombre).GetComponent<WheelCollider>();
	protected static AudioSource Sonido(string nombre) => Objeto(nombre).audio;
}
