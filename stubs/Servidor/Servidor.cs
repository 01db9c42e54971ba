// Stand-in for the game's server, which is not rebuilt: the PHP pages that the scripts ask for, on
// any host, answered from users and times kept in memory while it runs. Start it with
// --urls http://127.0.0.1:PORT, and point the game at it with http_proxy=http://127.0.0.1:PORT.
using System.Collections.Concurrent;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class Servidor
{
	public static void Main(string[] args) => Crear(args).Run();

	public static WebApplication Crear(string[] args)
	{
		var app = WebApplication.CreateBuilder(args).Build();
		var usuarios = new ConcurrentDictionary<string, string>();
		// Each user's time on each track: the time as digits, and as the clock shows it.
		var tiempos = new ConcurrentDictionary<(string usuario, string pista), (string tiempo, string formateado)>();
		string Q(HttpRequest r, string clave) => r.Query[clave].ToString();

		// The name when it is new, else nothing.
		app.MapGet("/php/insertar_usuario.php", (HttpRequest r) =>
			Q(r, "usuario") != "" && usuarios.TryAdd(Q(r, "usuario"), Q(r, "password")) ? Q(r, "usuario") : "");
		// The name when the pair matches, else nothing.
		app.MapGet("/php/login.php", (HttpRequest r) =>
			usuarios.TryGetValue(Q(r, "usuario"), out var clave) && clave == Q(r, "password") ? Q(r, "usuario") : "");
		app.MapGet("/php/actualiza_mejor_tiempo.php", (HttpRequest r) =>
		{
			tiempos[(Q(r, "usuario"), Q(r, "pista_codigo"))] = (Q(r, "nuevo_tiempo"), Q(r, "nuevo_tiempo_formateado"));
			return $"{Q(r, "usuario")} {Q(r, "pista_codigo")} {Q(r, "nuevo_tiempo_formateado")}";
		});
		// By pilot, then by track; the times are digits of one width, so they sort as text.
		app.MapGet("/php/listado_tiempos_usuarios.php", () => string.Join("\n",
			tiempos.OrderBy(t => t.Key.usuario).ThenBy(t => t.Key.pista).Select(t => $"{t.Key.usuario} {t.Key.pista} {t.Value.formateado}")));
		app.MapGet("/php/listado_tiempos_cronos.php", () => string.Join("\n",
			tiempos.OrderBy(t => t.Key.pista).ThenBy(t => t.Value.tiempo).Select(t => $"{t.Key.pista} {t.Value.formateado} {t.Key.usuario}")));
		app.MapGet("/php/result.php", () => string.Join("\n", usuarios.Keys.OrderBy(u => u)));
		app.MapGet("/get.php", (HttpRequest r) => $"{Q(r, "nombre")} {Q(r, "apellidos")}");
		return app;
	}
}
