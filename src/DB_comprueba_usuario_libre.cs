using UnityEngine;
 
// The script of the scene "Login_usuario": the race's clock leaves here what that scene must do
// (validacion) and for whom (usuario, password) before it loads it.
[System.Serializable]
public class DB_comprueba_usuario_libre : MonoBehaviour 
{
public static int validacion;
public static string usuario;
public static string password;
}
