/*
 * Fetches two text listings from a web server in a coroutine started by Start, and copies them
 * every GUI frame into the GUIText of the two assigned objects. The coroutine writes mensaje and
 * mensaje_tiempos, and OnGUI reads them. Each text stays empty until its request finishes. A
 * failed request shows "ERROR: " followed by the error.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class DBListato_paises : MonoBehaviour
{
    private string url = "http://racetimes.example/php/listado_tiempos_usuarios.php";

    private string url_tiempos = "http://racetimes.example/php/listado_tiempos_cronos.php";

    private string mensaje = string.Empty;

    private string mensaje_tiempos = string.Empty;

    private WWW hs_get;

    private WWW hs_get_tiempos;

    public GameObject pilotos;

    public GameObject cronos;

    private GUIStyle usuario;

    public GUISkin MenuSkin;

    public string stringToEdit = "Hello World";

    // Use this for initialization
    public virtual void Start()
    {
        StartCoroutine_Auto(resultado());
    }

    public virtual void OnGUI()
    {
        GUI.skin = MenuSkin;
        pilotos.guiText.text = mensaje;
        cronos.guiText.text = mensaje_tiempos;
        // The field allows up to 22 characters, and the result is stored back so typed text
        // persists across frames.
        stringToEdit = GUI.TextField(new Rect(500, 200, 200, 100), stringToEdit, 22);
    }

    public virtual IEnumerator resultado()
    {
        hs_get = new WWW(url);
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
            mensaje = "ERROR: " + hs_get.error;
        else
            mensaje = hs_get.text;
        // The second request starts only after the first completes, whether it succeeded or
        // failed.
        hs_get_tiempos = new WWW(url_tiempos);
        yield return hs_get_tiempos;
        if (!string.IsNullOrEmpty(hs_get_tiempos.error))
            mensaje_tiempos = "ERROR: " + hs_get_tiempos.error;
        else
            mensaje_tiempos = hs_get_tiempos.text;
    }

    public virtual void Main()
    {
    }
}
