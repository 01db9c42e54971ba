/*
 * Sends a single login request when the object starts and reports the outcome in two places. The
 * GUI box shows mensaje, which is the error, the raw reply or the invalid-user notice. gui_mensaje
 * receives a verdict whenever a reply arrives without error.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class DBLogin : MonoBehaviour
{
    private string url = "http://racetimes.example/php/login.php?usuario=jugador_demo&password=YOUR_PASSWORD";

    private string mensaje = string.Empty;

    private string mensaje2 = string.Empty;

    private WWW hs_get;

    public GUIText gui_mensaje;

    // Use this for initialization
    public virtual void Start()
    {
        StartCoroutine_Auto(resultado());
    }

    public virtual void OnGUI()
    {
        // The box is empty until the request completes.
        GUI.Box(new Rect(10, 10, 500, 400), mensaje);
    }

    public virtual IEnumerator resultado()
    {
        hs_get = new WWW(url);
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
        {
            mensaje = "ERROR: " + hs_get.error;
        }
        else
        {
            mensaje = hs_get.text;
            // An empty reply counts as an invalid user. Any non-empty reply counts as a found
            // user, and the box keeps showing the raw reply.
            if (mensaje == string.Empty)
            {
                mensaje = "Usuario no valido";
                print(mensaje);
                gui_mensaje.text = mensaje;
            }
            else
            {
                mensaje2 = "Usuario encontrado";
                gui_mensaje.text = mensaje2;
            }
        }
    }

    public virtual void Main()
    {
    }
}
