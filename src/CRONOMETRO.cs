/*
 * Runs a race clock with a four-second start-light countdown, draws the current and best times
 * with immediate-mode GUI, and, once the clock is flagged as stopped, either saves a new local
 * best to PlayerPrefs and unlocks the next track or, in multiplayer, sends the time to a server
 * through a coroutine. Start loads the stored best for variables_globales.pista_actual. OnGUI then
 * works as a state machine keyed on validacion, with the static cronometro_parado deciding whether
 * the clock still runs. The static tiempo_cronometro fields are rewritten while running and are
 * what the compare, save and upload steps read.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class CRONOMETRO : MonoBehaviour 
{
/// <summary>
/// Only the coroutine uses this field, and it replaces this initial value with the update request
/// before sending.
/// </summary>
string url="http://games.example/php/comprobar_disponibilidad_usuario.php?usuario=";
/// <summary>
/// Keeps the request so the coroutine can read its error and text after the yield.
/// </summary>
WWW hs_get;
/// <summary>
/// Set by the coroutine; only the validacion 10 screen draws it, so on screen it is the
/// connection-error text.
/// </summary>
private string mensaje=string.Empty;
public GUISkin MenuSkin;
public GUISkin Skin_consola;
public Texture2D velocimetroTexture;
public Texture2D marchatexture;
/// <summary>
/// Beep source, played twice during the countdown and once at the start signal.
/// </summary>
public AudioSource AUDIO2;

/// <summary>
/// Each light has a twin in the fields ending in 2, and every step switches the two together, so
/// both copies always show the same state.
/// </summary>
public GameObject rojo;
public GameObject amarillo;
public GameObject verde;
public GameObject rojo2;
public GameObject amarillo2;
public GameObject verde2;

/// <summary>
/// Latches to 1 once the start beep has played, which stops the start-light block from running
/// again.
/// </summary>
int sonado_salida =0;
/// <summary>
/// Counts countdown beeps from 0 to 2, so each beep fires on one GUI pass only even though OnGUI
/// runs many times per second.
/// </summary>
int pitidos =0;

/// <summary>
/// Time.time when Start ran; the race clock reaches zero four seconds after it.
/// </summary>
public static float startTime;
/// <summary>
/// Raw best time as an eight-digit string compared through int.Parse; Start overwrites this initial
/// value.
/// </summary>
public static string tiempo_cronometro_mejor = "30000000";
public static string tiempo_cronometro_mejor_con_formato  = "30:00:00.00";
/// <summary>
/// Current time, raw and formatted, rewritten on each pass while the clock runs and frozen once
/// cronometro_parado is non-zero.
/// </summary>
public static string tiempo_cronometro = "0";
public static string tiempo_cronometro_con_formato = "0";
string textTime;
string textTime_con_formato;
/// <summary>
/// 0 while racing; any other value freezes the display and runs the best-time checks.
/// </summary>
public static int cronometro_parado = 0 ;

public static int conversion_tiempo_cronometro_mejor ;
/// <summary>
/// 1 while the clock is still before zero, else 0.
/// </summary>
public static int cuenta_atras = 1;
/// <summary>
/// Screen state: 0 racing or result check, 1 start upload, 100 upload in progress, 2 upload
/// succeeded, 10 upload failed, 3 ranking menu, 20 go to ranking.
/// </summary>
int validacion = 0;
int pista_siguiente;

public Texture2D fondomenuTexture;
 
	public void Start(){
		// Anchors the countdown; OnGUI subtracts startTime plus four seconds from Time.time.
		startTime=Time.time;
		// Keys are built from the track code, so track 003 reads MiTiempo_pista003 and
		// Tiempo_pista003con_formato, the same keys written when a new best is saved.
		tiempo_cronometro_mejor = PlayerPrefs.GetString ("MiTiempo_pista"+variables_globales.pista_actual);
		tiempo_cronometro_mejor_con_formato = PlayerPrefs.GetString ("Tiempo_pista"+variables_globales.pista_actual+"con_formato");
		print (tiempo_cronometro_mejor);
		
		// PlayerPrefs.GetString returns an empty string for a missing key, so tracks 001 to 015
		// get a default best until one is saved; the raw default repeats the formatted digits
		// without separators so int.Parse can compare it. Only the formatted value is tested, so
		// the default also replaces any stored raw value, and other track codes get no default.
		if (variables_globales.pista_actual == "001") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:19:0700";
				tiempo_cronometro_mejor = "00190700";
				}
		    }
		if (variables_globales.pista_actual == "002") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:32:9100";
				tiempo_cronometro_mejor = "00329100";
				}
		    }
		if (variables_globales.pista_actual == "003") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:13:3800";
				tiempo_cronometro_mejor = "00133800";
				}
		    }
		if (variables_globales.pista_actual == "004") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:26:7112";
				tiempo_cronometro_mejor = "00267112";
				}
		    }
		if (variables_globales.pista_actual == "005") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:18:1400";
				tiempo_cronometro_mejor = "00181400";
				}
		    }
		if (variables_globales.pista_actual == "006") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:28:0600";
				tiempo_cronometro_mejor = "00280600";
				}
		    }
		if (variables_globales.pista_actual == "007") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:22:4900";
				tiempo_cronometro_mejor = "00224900";
				}
		    }
		if (variables_globales.pista_actual == "008") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:24:5000";
				tiempo_cronometro_mejor = "00245000";
				}
		    }
		if (variables_globales.pista_actual == "009") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:36:4400";
				tiempo_cronometro_mejor = "00364400";
				}
		    }
		if (variables_globales.pista_actual == "010") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:28:4000";
				tiempo_cronometro_mejor = "00284000";
				}
		    }
		if (variables_globales.pista_actual == "011") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:33:7000";
				tiempo_cronometro_mejor = "00337000";
				}
		    }
		if (variables_globales.pista_actual == "012") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:31:0000";
				tiempo_cronometro_mejor = "00310000";
				}
		    }
		if (variables_globales.pista_actual == "013") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:31:3000";
				tiempo_cronometro_mejor = "00313000";
				}
		    }
		if (variables_globales.pista_actual == "014") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:27:9000";
				tiempo_cronometro_mejor = "00279000";
				}
		    }
		if (variables_globales.pista_actual == "015") {
			if (tiempo_cronometro_mejor_con_formato == string.Empty) {
				tiempo_cronometro_mejor_con_formato = "00:20:3100";
				tiempo_cronometro_mejor = "00203100";
				}
		    }
    }
public void Awake() {
    }
 
	/// <summary>
	/// Unity calls this several times per frame, so every branch is re-evaluated on each call, and
	/// the sequential ifs let a state change made early in a call take effect later in the same
	/// call.
	/// </summary>
	void OnGUI (){
	
	GUI.skin = Skin_consola;
	// Dashboard panel at the bottom-left, drawn in every state beneath the time labels.
	GUI.DrawTexture ( new Rect (0, Screen.height - 100, 280,  100),      marchatexture);
	
	
	if (validacion == 0) {
		if (cronometro_parado == 0) {
            //Obtiene el tiempo de Juego
            float t = Time.time - (startTime+4);
			// t is race time: it is -4 when Start ran and reaches 0 four seconds later, so
			// negative t is the countdown.
			if (t >=0) {
				cuenta_atras = 0;
				} else {
				cuenta_atras = 1;
				}
			if (cuenta_atras == 1) {
				 // First second of the countdown: red lights off.
				 if (t <= -3 ) {
					 rojo.active = false;
					rojo2.active = false;
				 } 
				 // Two seconds before the start: first beep.
				 if (t >= -2 && pitidos == 0 ) {
					AUDIO2.Play ();
					pitidos =1;
				 }
				 // Final second: yellow off, red on and a second beep; earlier in the countdown
				 // yellow is kept on.
				 if (t >= -1) {
					amarillo.active = false;
					amarillo2.active = false;
					rojo.active = true;
					rojo2.active = true;
				 	if (pitidos == 1) {
						AUDIO2.Play ();
						pitidos =2;
						}
				 } else {
					amarillo.active = true;
					amarillo2.active = true;
				 }
			  }
			
			// At zero all red and yellow lights come on, green goes off and the start beep plays;
			// the beep and the latch need a pass within the first 0.1 s, and until the latch is
			// set this block reruns on every pass. Before zero the green lights are kept on.
			if (sonado_salida ==0) {
				if (t >= 0) {
					verde.active = false;
					verde2.active = false;
					rojo.active = true;
					rojo2.active = true;
					amarillo.active = true;
					amarillo2.active = true;
					if (t < 0.1f) {
						AUDIO2.Play ();
						sonado_salida =1;
						}
				 } else {
					verde.active = true;
					verde2.active = true;
					}
				} 
				
			

            // Example, t = 75.37: the cast applies to t before dividing, so (int)t is 75, giving
            // minutes 1 and seconds 15; (int)7537 % 100 gives 37 and (int)15074 % 100 gives 74.
            // During the countdown these fields come out negative.
            int minutos = (int) t / 60;
            int segundos = (int) t % 60;
            int milisegundos = (int) (t * 100) % 100;
            int medios_de_segundo = (int) (t * 200) % 100;


            // The example formats as 01:15:37.74 and raw as 01153774; with every field zero-padded
            // to two digits, raw strings compare as integers in time order while minutes stay
            // below 100.
            textTime_con_formato = string.Format ("{0:00}:{1:00}:{2:00}.{3:00}", minutos, segundos, milisegundos, medios_de_segundo); 
       		
       		textTime = string.Format ("{0:00}{1:00}{2:00}{3:00}", minutos, segundos, milisegundos, medios_de_segundo);
       		tiempo_cronometro = textTime;
       		tiempo_cronometro_con_formato = textTime_con_formato;
            //Coloca el tiempo de juego en pantalla
            GUI.Label(new Rect(95,Screen.height-57,500,220), tiempo_cronometro_con_formato);
            // normal_multiplayer picks the second label: 0 shows the stored local best, 1 the
            // multiplayer best from variables_globales, and any other value draws no best time.
            if (variables_globales.normal_multiplayer == 0 ) {
            	GUI.Label(new Rect(95,Screen.height-32,400,220), tiempo_cronometro_mejor_con_formato);
				}
			if (variables_globales.normal_multiplayer == 1 ) {
            	GUI.Label(new Rect(95,Screen.height-32,400,220), variables_globales.mejor_tiempo_multijugador_formateado);
				}
            
         
				         
        } else {
        	// Clock stopped: the formatted best is re-read from PlayerPrefs on each pass, so a
        	// newly saved record shows at once, while the current-time label keeps the value from
        	// the last running pass.
        	tiempo_cronometro_mejor_con_formato = PlayerPrefs.GetString ("Tiempo_pista"+variables_globales.pista_actual+"con_formato");
        	GUI.Label(new Rect(95,Screen.height-57,220,220), tiempo_cronometro_con_formato);
        	if (variables_globales.normal_multiplayer == 0 ) {
            	GUI.Label(new Rect(95,Screen.height-32,400,220), tiempo_cronometro_mejor_con_formato);
				}
	        
	        if (variables_globales.normal_multiplayer == 1) {
	        	// Multiplayer: beating the shared best moves to state 1, and the validacion 1
	        	// block further down starts the upload in this same call.
	        	if (int.Parse (tiempo_cronometro) < int.Parse (variables_globales.mejor_tiempo_multijugador)) {
	        	validacion = 1;
	        	}
	        
	        }
	        
	        // The raw best is not re-read here, so after a save this comparison keeps succeeding
	        // and the save and congratulation screen below repeat on each pass until EXIT.
	        conversion_tiempo_cronometro_mejor =  int.Parse (tiempo_cronometro_mejor) ;
	        
	        // A new local best in single player saves both time keys and unlocks the next track.
	        if (int.Parse (tiempo_cronometro) < conversion_tiempo_cronometro_mejor) {
	        	if (variables_globales.normal_multiplayer == 0 ) {
				GUI.DrawTexture ( new Rect (0, 0, 800, 480),      fondomenuTexture);
						print ("grabando4444");
						
				        PlayerPrefs.SetString ("MiTiempo_pista"+variables_globales.pista_actual,tiempo_cronometro);
				        PlayerPrefs.SetString ("Tiempo_pista"+variables_globales.pista_actual+"con_formato",tiempo_cronometro_con_formato);

				        // Unlock key for the next three-digit code: finishing 001 writes
				        // Desbloqueo_pista002 as 1, and 015 unlocks 016.
				        if (variables_globales.pista_actual == "001") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"002","1");
				        	}
				        if (variables_globales.pista_actual == "002") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"003","1");
				        	}
				        if (variables_globales.pista_actual == "003") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"004","1");
				        	}
				        if (variables_globales.pista_actual == "004") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"005","1");
				        	}
				        if (variables_globales.pista_actual == "005") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"006","1");
				        	}
				        if (variables_globales.pista_actual == "006") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"007","1");
				        	}
				        if (variables_globales.pista_actual == "007") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"008","1");
				        	}
				        if (variables_globales.pista_actual == "008") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"009","1");
				        	}
				        if (variables_globales.pista_actual == "009") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"010","1");
				        	}
				        if (variables_globales.pista_actual == "010") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"011","1");
				        	}
				        if (variables_globales.pista_actual == "011") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"012","1");
				        	}
				        if (variables_globales.pista_actual == "012") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"013","1");
				        	}
				        if (variables_globales.pista_actual == "013") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"014","1");
				        	}
				        if (variables_globales.pista_actual == "014") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"015","1");
				        	}
				        if (variables_globales.pista_actual == "015") {
				        	PlayerPrefs.SetString ("Desbloqueo_pista"+"016","1");
				        	}
				        	
				        	
				        // Full-screen result panel; EXIT resets cronometro_parado, which is static
				        // and would otherwise carry the stopped state into the next race.
				        GUI.BeginGroup (new Rect(0, 0, 800, 600));
			        	GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
					    GUI.Label(new Rect(10, 10, 450, 80),"CONGRATULATIONS You have exceeded your best time on this track");
					 	GUI.Label(new Rect(10, 60, 450, 80),"AND HAS RELEASED A NEW TRACK");
						GUI.Label(new Rect(10, 110, 450, 80),"NEW BEST TIME  : "+ tiempo_cronometro_con_formato);
						
												
						if (GUI.Button (new Rect(10, 300, 250, 60), "EXIT")) {
							cronometro_parado = 0;
							validacion = 0;
							// Loads the login scene and hands code 12 plus the stored credentials
							// to static fields of DB_comprueba_usuario_libre; being static, they
							// survive the scene change.
							Application.LoadLevel("Login_usuario");
							DB_comprueba_usuario_libre.validacion = 12;
							DB_comprueba_usuario_libre.usuario  = variables_globales.usuario;
							DB_comprueba_usuario_libre.password  = variables_globales.password;
							}
							GUI.EndGroup ();
			        	
			        	}
			        }
			 }
		}
		
	// Starts the upload; the coroutine sets validacion to 100 before its first yield, so only one
	// request is started, not one per GUI pass.
	if (validacion == 1) {
		GUI.BeginGroup (new Rect(0, 0, 800, 600));
		GUI.DrawTexture ( new Rect (0, 0, 800, 480),      fondomenuTexture);
			GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
	        GUI.Label(new Rect(10, 10, 450, 80),"CONGRATULATIONS You have exceeded your best time on this track");
	 		GUI.Label(new Rect(10, 60, 450, 80),"BEST TIME : "+ variables_globales.mejor_tiempo_multijugador_formateado);
			GUI.Label(new Rect(10, 110, 450, 80),"NEW BEST TIME  : "+ tiempo_cronometro_con_formato);
			StartCoroutine(actualizar_mejor_tiempo());
			GUI.EndGroup ();
		}		
		
		
	// Upload succeeded; the clock stays flagged as stopped, and VIEW RANKING moves to state 20.
	if (validacion == 2) {
		GUI.skin = Skin_consola; 
		GUI.BeginGroup (new Rect(0, 0, 800, 600));
			GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
			GUI.DrawTexture ( new Rect (0, 0, 800, 480),      fondomenuTexture);
	        GUI.Label(new Rect(10, 10, 450, 80),"CONGRATULATIONS You have exceeded your best time on this track");
	 		GUI.Label(new Rect(10, 60, 450, 80),"BEST TIME : "+ variables_globales.mejor_tiempo_multijugador_formateado);
			GUI.Label(new Rect(10, 110, 450, 80),"NEW BEST TIME  : "+ tiempo_cronometro_con_formato);
			GUI.Label(new Rect(10, 170, 450, 80),"YOUR NEW RECORD SAVED");
			if (GUI.Button (new Rect(10, 230, 250, 60), "VIEW RANKING")) {
							validacion =20;
				}
			cronometro_parado = 1;
			
			if (GUI.Button (new Rect(10, 300, 250, 60), "EXIT")) {
							cronometro_parado = 0;
							validacion = 0;
							Application.LoadLevel("Login_usuario");
							DB_comprueba_usuario_libre.validacion = 12;
							DB_comprueba_usuario_libre.usuario  = variables_globales.usuario;
							DB_comprueba_usuario_libre.password  = variables_globales.password;
							}
			GUI.EndGroup ();
		}		
		
		// Ranking menu; its only option leads to state 20.
		if (validacion == 3) {
		GUI.skin = Skin_consola; 
		GUI.BeginGroup (new Rect(0, 0, 800, 600));
			GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
			GUI.DrawTexture ( new Rect (0, 0, 800, 480),      fondomenuTexture);
	        GUI.Label(new Rect(10, 50, 450, 80),"SELECT RANKING OPTION");
			if (GUI.Button (new Rect(10, 200, 300, 60), "WORLD RANKING")) {
							validacion =20;
				}
			
			if (GUI.Button (new Rect(10, 300, 250, 60), "EXIT")) {
							cronometro_parado = 0;
							validacion = 0;
							Application.LoadLevel("Login_usuario");
							DB_comprueba_usuario_libre.validacion = 12;
							DB_comprueba_usuario_libre.usuario  = variables_globales.usuario;
							DB_comprueba_usuario_libre.password  = variables_globales.password;
							}
			GUI.EndGroup ();
			
			}		
			
		// Upload failed: shows the error text held in mensaje, with EXIT back to login.
		if (validacion == 10) {
		GUI.BeginGroup (new Rect(0, 0, 800, 600));
			GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
			GUI.DrawTexture ( new Rect (0, 0, 800, 480),      fondomenuTexture);
	        GUI.Label(new Rect(10, 100, 450, 80),mensaje);
			if (GUI.Button (new Rect(10, 300, 250, 60), "EXIT")) {
							cronometro_parado = 0;
							validacion = 0;
							Application.LoadLevel("Login_usuario");
							DB_comprueba_usuario_libre.validacion = 12;
							DB_comprueba_usuario_libre.usuario  = variables_globales.usuario;
							DB_comprueba_usuario_libre.password  = variables_globales.password;
							}
			GUI.EndGroup ();
			}
			
		// Leaves for the login scene at once, passing code 19001 instead of 12 along with the
		// credentials.
		if (validacion == 20) {
		GUI.BeginGroup (new Rect(0, 0, 800, 600));
			GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
			GUI.DrawTexture ( new Rect (0, 150, 800, 480),      fondomenuTexture);
	        GUI.Label(new Rect(10, 100, 450, 80),"...");
			Application.LoadLevel("Login_usuario");
			DB_comprueba_usuario_libre.validacion = 19001;
			DB_comprueba_usuario_libre.usuario  = variables_globales.usuario;
			DB_comprueba_usuario_libre.password  = variables_globales.password;
			cronometro_parado = 0;
			GUI.EndGroup ();
			}
		
		// Waiting screen while the coroutine is suspended on the request.
		if (validacion == 100) {
			GUI.BeginGroup (new Rect(0, 0, 800, 600));
				GUI.Box (new Rect(0, 0, 800, 600), string.Empty);
				GUI.Label(new Rect(10, 100, 450, 80),"SAVING NEW RECORD...");
				GUI.EndGroup ();
			}
			
	 }
	 
/// <summary>
/// Sends the stopped time to the server, then sets the state to 2 on success or 10 on failure.
/// </summary>
public IEnumerator actualizar_mejor_tiempo() {
		validacion = 100 ;

// Query carries the escaped user name (null becomes empty), the track code and both forms of the
// time; the formatted time is appended without escaping.
url = "http://games.example/php/actualiza_mejor_tiempo.php?usuario=" +
	WWW.EscapeURL (variables_globales.usuario ?? string.Empty) + 
	 "&pista_codigo=" +variables_globales.pista_actual+
	 "&nuevo_tiempo="+tiempo_cronometro+
	 "&nuevo_tiempo_formateado="+tiempo_cronometro_con_formato;
	 
hs_get=new WWW (url);
            yield return hs_get;
            // Any non-empty error counts as failure and puts a fixed text in mensaje; otherwise
            // the reply body is kept.
            if (!string.IsNullOrEmpty (hs_get.error)) {
                mensaje = ("ERROR:FAILED CONNECTION ");
                validacion = 10;
            } else {
            	mensaje=hs_get.text ;
            	validacion = 2;
			}
}//corutina

}
