/*
 * Holds game-wide state as static fields that other scripts read and write, and which persist
 * across scene loads, and draws the speed and gear readouts while the race clock runs.
 */
using UnityEngine;

[System.Serializable]
public class variables_globales : MonoBehaviour 
{
static public int Puntuacion;
static public int vida = 100;
static public string mejor_tiempo_pista_actual;
/// <summary>
/// Three-digit track code such as 001, used as the suffix of the PlayerPrefs keys for best times
/// and unlocks.
/// </summary>
static public string pista_actual;
static public int pais_elegido_para_competir;
static public string mejor_tiempo_multijugador_formateado;
static public string mejor_tiempo_multijugador;
/// <summary>
/// CRONOMETRO passes these to DB_comprueba_usuario_libre when leaving a race.
/// </summary>
static public string usuario = "USER";
static public string password = "PASSWORD";
static public int jugando = 0;
/// <summary>
/// CRONOMETRO shows the local best when this is 0 and the multiplayer best when it is 1; the
/// default 3 selects neither.
/// </summary>
static public int normal_multiplayer = 3 ;
public GUISkin MenuSkin;
public GUISkin PointSkin;
public GUISkin VidaSkin;
public GUISkin Skin_consola;
static public int coche_elejido = 1 ;
static public int km = 0 ;
static public int marcha = 0 ;
private string test ;
private string test_con_formato ;
static public int frenando ;
static public float pos_x;
static public float pos_y;
static public float pos_z;
static public float rot_x;
static public float rot_y;
static public float rot_z;
static public float rot_w;
static public string nombre_pais_elegido_para_competir = string.Empty;
static public float vol_musica = 5;
static public float vol_efectos = 5;
static public float sens_acelerometro = 2.1f;

	void Start () {
	
	}
	
void OnGUI () {
		GUI.skin = Skin_consola;
		// The speed and gear labels sit over the bottom-left dashboard area and are hidden once
		// CRONOMETRO.cronometro_parado is non-zero.
		if (CRONOMETRO.cronometro_parado == 0) {	
			GUI.Label(new Rect(100,Screen.height-82,220,220), km.ToString());
			GUI.Label(new Rect(21,Screen.height- 88,220,220), marcha.ToString());
			
		}
}
		   
	
	void Update () {
	
	
	}
}
