/*
 * Declares empty Start, Awake and turbo methods, so attaching it adds no behaviour of its own.
 */
using UnityEngine;
 
[System.Serializable]
public class sonido_turbo : MonoBehaviour 
{
	void Start () {
	
	}
	public void Awake()
	{
	}
	
	public void turbo()
	{
	}
	
	
}
