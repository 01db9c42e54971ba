/*
 * On every GUI pass, draws two labels with the country id and country name chosen for competition,
 * read from variables_globales statics, using the assigned skin.
 */
using UnityEngine;
 
[System.Serializable]
public class datos_guis_multiplayer : MonoBehaviour 
{
	public GUISkin cronometro;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnGUI () {
	GUI.skin = cronometro;
	GUI.Label(new Rect(300,200,500,220), "YOU ARE COMPETITION IN PAIS_PK :"+ variables_globales.pais_elegido_para_competir.ToString());
	GUI.Label(new Rect(300,250,500,220), "YOU ARE COMPETITION IN "+ variables_globales.nombre_pais_elegido_para_competir.ToString());
	
	}
	
}
