/*
 * Runs the more-games panel against a local Python HTTP server, which the game reaches through an
 * http_proxy setting, so its requests for the studio host are answered from a temporary site
 * folder. Each test instance starts its own server in the constructor, and Dispose kills it. Serve
 * rewrites the list the server returns, and Game formats one comma-separated entry of that list.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>The more-games panel against the stand-in server, reached through http_proxy.</summary>
public class MoreGamesTests : IDisposable {
	const string Open = "wait 1; call menu trans5; wait 1; show lista";
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAYAAABytg0kAAAAEUlEQVR4nGP4z8DwH4QZYAwAR8oH+WdZbrcAAAAASUVORK5CYII=";
	readonly string site = Host.NewData();
	readonly Process server;
	readonly string proxy;

	public MoreGamesTests() {
		// Binding port 0 lets the system pick a free port, which is then released for the server
		// to take.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "stubs", "moregames_server.py"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
		Directory.CreateDirectory(Path.Combine(site, "boxdashgame"));
		File.WriteAllBytes(Path.Combine(site, "boxdashgame", "a.png"), Convert.FromBase64String(Png));
		server = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(root, "stubs", "moregames_server.py"), port.ToString(), site }, RedirectStandardError = true });
		proxy = "http_proxy=http://127.0.0.1:" + port;
		// Waits up to 50 × 100 ms, about five seconds, for the server to accept a connection
		// before the test runs.
		for (int i = 0; i < 50; i++) {
			try {
				using TcpClient up = new TcpClient("127.0.0.1", port);
				break;
			} catch (SocketException) {
				Thread.Sleep(100);
			}
		}
	}

	public void Dispose() { server.Kill(); }

	void Serve(params string[] games) {
		// Each game becomes one line, and the file ends with a newline.
		File.WriteAllText(Path.Combine(site, "boxdashgame", "moregames.php"), string.Join("\n", games) + "\n");
	}

	static string Game(string label, string image) {
		// An entry is label, page link and image link joined by commas, and the page host is the
		// lower-cased label.
		return label + ",http://" + label.ToLower() + ".example," + "http://www.studio.example/boxdashgame/" + image;
	}

	[Fact]
	public void TheServersListFillsTilesWhoseImagesAreCachedAndTheNextVisitStartsFromTheSavedList() {
		string data = Host.NewData();
		// The blank line yields no tile, so four tiles fill a three-wide grid and the fourth
		// starts a second row. B's missing image falls back to the nomoregames texture.
		Serve(Game("A", "a.png"), "", Game("B", "missing.png"), Game("C", "a.png"), Game("D", "a.png"));
		string first = Host.Run(Open + "; call juego(Clone) openUrl; prefs", data, proxy);
		Assert.Contains("juego(Clone) (-270, 120)\n    label (-270, 20) \"A\"\n    imagen (-270, 120) texture a.png 2x2", first);
		Assert.Contains("juego(Clone) (0, 120)\n    label (0, 20) \"B\"\n    imagen (0, 120) texture nomoregames 1x1", first);
		Assert.Contains("juego(Clone) (270, 120)", first);
		Assert.Contains("juego(Clone) (-270, -130)", first);
		// The tap plays the button sound at the default effects volume, 3/8 = 0.375, before
		// opening A's page.
		Assert.Contains("> call juego(Clone) openUrl\n[audio] menu: sonido-boton volume 0.375\n[url] http://a.example\n", first);
		Assert.Contains("moregames\tint\t4\nmoregames_0\tstring\t" + Game("A", "a.png") + "\n", first);
		Assert.Contains("moregamestime", first);
		Assert.True(File.Exists(Path.Combine(data, "moregames", "0.jpg")));

		// With the image gone from the server, the second visit must draw A from the cached 0.jpg.
		// The shorter list replaces the saved one and drops its third entry.
		File.Delete(Path.Combine(site, "boxdashgame", "a.png"));
		Serve(Game("A", "a.png"), Game("E", "missing.png"));
		string second = Host.Run(Open + "; prefs", data, proxy);
		Assert.Contains("label (-270, 20) \"A\"\n    imagen (-270, 120) texture 0.jpg 2x2", second);
		Assert.Contains("label (0, 20) \"E\"", second);
		Assert.DoesNotContain("(270, 120)", second);
		Assert.DoesNotContain("moregames_2", second);
		Assert.Contains("moregames\tint\t2\n", second);

		// Port 9 refuses the proxy, so the panel falls back to the saved list without showing an
		// error.
		string down = Host.Run(Open + "; show masJuegos", data, "http_proxy=http://127.0.0.1:9");
		Assert.Contains("label (0, 20) \"E\"", down);
		Assert.DoesNotContain("no connection", down);
	}

	[Fact]
	public void WithTheServerDownAndNothingSavedThePanelSaysNoConnection() {
		Assert.Contains("error (0, 0) \"error\\nno connection?\"", Host.Run(Open + "; show masJuegos", null, "http_proxy=http://127.0.0.1:9"));
	}

	[Fact]
	public void AnEmptyTileGivesTheNegativeBeepWhileItsLoadingSignTurns() {
		// One saved game count with no entries leaves an empty tile. Tapping it gives the negative
		// beep, and its loading sign is caught mid-turn.
		string output = Host.Run(Open + "; call juego(Clone) openUrl", Host.Saved("moregames int 1"), "http_proxy=http://127.0.0.1:9");
		Assert.Contains("> call juego(Clone) openUrl\n[audio] menu: negativo volume 0.375\n", output);
		Assert.Matches(@"loading \(-270, 120\) rot 2[0-9][0-9](\.\d+)? sprite loading", output);
	}
}
