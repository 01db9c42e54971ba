/*
 * Sends one fixed GET request when the component starts and shows the reply, an error text or a
 * fallback message in a large GUI box, which stays blank until the request finishes.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class DB_graba_usuario : MonoBehaviour 
{
string url="http://games.example/php/insertar_usuario.php?usuario=jugador_demo&password=YOUR_PASSWORD";
string mensaje=string.Empty;
WWW hs_get;
 
	public void  Start (){
        StartCoroutine (resultado());
    }
 
	public void  OnGUI (){
        GUI.Box (new Rect (10, 10, 900, 400), mensaje);
    }
    public IEnumerator  resultado (){
hs_get=new WWW (url);
            yield return hs_get;
// Errors are prefixed with ERROR:, and an empty successful body becomes a fixed invalid-user
// message so the box is not blank after a reply.
if (!string.IsNullOrEmpty (hs_get.error)) {
	mensaje = ("ERROR: " + hs_get.error);
	} else {
	 
    	mensaje = hs_get.text ;
    	if (mensaje == string.Empty) {
    		mensaje = "Usuario no valido";
    		}
          
             
            
            }
	 
	    }
}
