/*
 * Plays this object's own audio source whenever it enters a trigger collider tagged PISTA.
 */
using UnityEngine;
 
[System.Serializable]
public class Rueda_toca_suelo : MonoBehaviour 
{
	void Start () {
	
	}
	
	void Update () {
	
	}
	
		  void OnTriggerEnter( Collider other )
    {
	if (other.gameObject.tag == "PISTA") {
   
		audio.Play();
		}
    }
}
