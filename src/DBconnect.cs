/*
 * Fetches a fixed URL once at start and draws the reply body, or the error prefixed with ERROR:,
 * in a GUI box on every GUI pass; the box stays empty until the request finishes.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class DBconnect : MonoBehaviour 
{
string url="http://games.example/php/result.php";
string mensaje=string.Empty;
WWW hs_get;
 
void Start(){
        StartCoroutine (resultado());
    }
 
void  OnGUI (){
            GUI.Box (new Rect (10, 10, 500, 400), mensaje);
         
	    }
	    public IEnumerator  resultado (){
hs_get=new WWW (url);
            yield return hs_get;
if (!string.IsNullOrEmpty (hs_get.error)) {
	mensaje = ("ERROR: " + hs_get.error);
	} else {
    	mensaje = hs_get.text;
	    
	    }
	 
	
            
        }
}
