/*
 * On entering a trigger collider tagged SALTO, sets the assigned car's rigidbody mass to 50000;
 * nothing here restores the earlier mass.
 */
using UnityEngine;
 
[System.Serializable]
public class Rueda_toca_suelo_gravedad : MonoBehaviour 
{
	public GameObject coche;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
		 void OnTriggerEnter( Collider other )
    {
	if (other.gameObject.tag == "SALTO") {
	   print ("SALTANDO");
		 coche.rigidbody.mass = 50000;
		}
    }
}
