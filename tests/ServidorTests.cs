/*
 * Runs the database scenes and the multiplayer finish against the in-memory server, started afresh
 * for each test on a free port and set as the HTTP proxy, so the scripts' URLs reach it whatever
 * their host. The tests register and log in, read names back, post a multiplayer record and read
 * both listings, and check the error each scene shows when nothing answers.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The scenes that talk to the game's server, against the server's stand-in started here, which the
// scripts reach through the proxy setting, with their URLs as they are.
public class ServidorTests : Prueba, IDisposable
{
	/// <summary>
	/// Port 0 lets the system choose a free port; log messages below warnings are dropped.
	/// </summary>
	readonly WebApplication servidor = Servidor.Crear(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });

	public ServidorTests()
	{
		servidor.StartAsync().Wait();
		// The proxy is static and used by every WWW request; it is set after the start because
		// only then does Urls hold the chosen port.
		HttpClient.DefaultProxy = new WebProxy(servidor.Urls.First());
	}

	public void Dispose() => servidor.DisposeAsync().AsTask().Wait();

	[Fact]
	public void Registro_y_login()
	{
		// A second registration with the same name gets an empty answer, which the scene shows as
		// not valid.
		Assert.Contains("box: jugador_demo\n", Correr("DB_graba_usuario", "wait 0.04\nshow"));
		Assert.Contains("box: Usuario no valido\n", Correr("DB_graba_usuario", "wait 0.04\nshow"));
		Correr("DBLogin", "wait 0.04");
		Assert.Equal("Usuario encontrado", Objeto("gui_mensaje").guiText.text);
	}

	[Fact]
	public void Login_sin_usuario()
	{
		Assert.Contains("box: Usuario no valido\n", Correr("DBLogin", "wait 0.04\nshow"));
		Assert.Equal("Usuario no valido", Objeto("gui_mensaje").guiText.text);
	}

	[Fact]
	public void DBconnect_y_DBget()
	{
		Correr("DB_graba_usuario", "wait 0.04");
		Assert.Contains("box: jugador_demo\n", Correr("DBconnect", "wait 0.04\nshow"));
		Assert.Contains("box: Juan Perez\n", Correr("DBget", "wait 0.04\nshow"));
	}

	// A multiplayer time under the best goes to the server, and then shows in the listings.
	[Theory]
	[InlineData("VIEW RANKING", 19001)]
	[InlineData("EXIT", 12)]
	public void Record_multijugador(string boton, int validacion)
	{
		// A multiplayer best of 00190700 is far above this finish of about a second, so it is
		// saved; the buttons hand Login_usuario 19001 or 12.
		var pantalla = Correr("race", "set normal_multiplayer 1\nset usuario ana\nset mejor_tiempo_multijugador 00190700\nwait 5\nenter META\nwait 0.02\nshow");
		Assert.Contains("label: SAVING NEW RECORD...", pantalla);
		Assert.Contains("label: YOUR NEW RECORD SAVED", Orden("wait 0.02\nshow"));
		Assert.Contains("load level Login_usuario", Orden($"click {boton}\nwait 0.02\nshow"));
		Assert.Equal(validacion, DB_comprueba_usuario_libre.validacion);
		foreach (var escena in new[] { "DBListato_paises", "DBListato_tiempos" })
		{
			Assert.Contains("field: Hola\n", Correr(escena, "type Hola\nwait 0.06\nshow"));
			Assert.Matches(@"^ana 001 00:00:9\d\.\d\d$", Objeto("pilotos").guiText.text);
			Assert.Matches(@"^001 00:00:9\d\.\d\d ana$", Objeto("cronos").guiText.text);
		}
	}

	[Fact]
	public void Sin_servidor()
	{
		// A port taken and then freed has nothing listening, so each request through it fails and
		// each scene shows its error.
		var sitio = new TcpListener(IPAddress.Loopback, 0);
		sitio.Start();
		HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{((IPEndPoint)sitio.LocalEndpoint).Port}");
		sitio.Stop();
		foreach (var escena in new[] { "DB_graba_usuario", "DBLogin", "DBconnect", "DBget" })
			Assert.Contains("box: ERROR: ", Correr(escena, "wait 0.04\nshow"));
		Correr("DBListato_tiempos", "wait 0.06");
		Assert.StartsWith("ERROR: ", Objeto("pilotos").guiText.text);
		Assert.StartsWith("ERROR: ", Objeto("cronos").guiText.text);
		var pantalla = Correr("race", "set normal_multiplayer 1\nset mejor_tiempo_multijugador 00190700\nwait 5\nenter META\nwait 0.5\nshow");
		Assert.Contains("label: ERROR:FAILED CONNECTION \n", pantalla);
		Assert.Contains("load level Login_usuario", Orden("click EXIT\nwait 0.02\nshow"));
	}
}
