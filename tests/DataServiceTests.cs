/*
 * Runs the game against a local data server on a free loopback port and checks login, restoring
 * the session from a stored token, the connection and non-JSON errors, and the upload of round
 * results. The constructor writes a users file into a fresh data folder and starts the server on
 * it, and Dispose stops it, so each test gets its own server and folder. Every test builds
 * GameHost instances that point at the server's URL template and drives the menus through
 * TestScene's Run, Shown and Text helpers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using Server;
using UnityEngine;
using Xunit;
using static TestScene;

// the game on DataService against the data server stand-in, started on a free loopback port
public class DataServiceTests : IDisposable
{
	/// <summary>
	/// Started in the constructor and stopped in Dispose; one test also stops it partway through to
	/// cut the connection.
	/// </summary>
	readonly DataServer server;
	readonly string url, folder;

	public DataServiceTests()
	{
		folder = TestScene.NewDataFolder();
		// Port 0 lets the OS choose a free port; the listener is stopped right away so the data
		// server can bind that same port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		// Each line holds four comma-separated fields; the tests depend on the email, the password
		// and the third field, which comes back as the current user's name.
		File.WriteAllText(Path.Combine(folder, "users.txt"), "anna@example.org,geheim,Anna,2\nbob@example.org,pw,Bob,0\n");
		server = new DataServer(port, Path.Combine(folder, "users.txt"));
		server.Start();
		// The {0} stays in the string as a format slot for the name of each API call; one test
		// cuts the string before "api/" to get the server root.
		url = "http://127.0.0.1:" + port + "/api/{0}.json";
	}

	public void Dispose() { server.Stop(); }

	/// <summary>
	/// Every call makes a new host on the same folder, so the stored token from an earlier host
	/// carries over to the next start.
	/// </summary>
	GameHost Start() { return new GameHost(folder, null, url); }

	static void LogIn(GameHost game, string email, string password)
	{
		// The trailing wait gives the login request game time to be answered before the caller
		// asserts.
		Run(game, "type LoginMenu/LoginPanel/UsernameInputField " + email, "type LoginMenu/LoginPanel/PasswordInputField " + password,
			"click Inloggen", "wait 0.1");
	}

	[Fact]
	public void LoginShowsTheStartMenuAndTheTrainingsOfThePerspectiveOrTheError()
	{
		var game = Start();
		Assert.True(Shown("LoginMenu") && !Shown("StartMenu"));
		LogIn(game, "anna@example.org", "fout");
		Assert.Equal("Geen geldige login gegevens. Controleer je email adres en wachtwoord.", Text("ErrorPanel/Panel/Message"));
		Run(game, "click Sluiten");
		Assert.False(Shown("ErrorPanel"));
		// An empty email is rejected like a wrong password, and the login page stays up behind the
		// error.
		LogIn(game, "", "geheim");
		Assert.True(Shown("ErrorPanel") && Shown("LoginMenu"));
		LogIn(game, "bob@example.org", "pw");
		Assert.True(Shown("StartMenu"));
		Run(game, "click Training");
		// This user's list matches the one MenuTests gets from the AlloCentric variant.
		Assert.Equal(new[] { "Distal", "Configuration", "Map use" }, TrainingList());
	}

	[Fact]
	public void TheNextStartRestoresTheSessionUntilLogout()
	{
		var game = Start();
		LogIn(game, "anna@example.org", "geheim");
		// A second start without logging out finds the stored session and goes straight to the
		// start menu.
		game = Start();
		Assert.True(Shown("StartMenu"));
		Assert.Equal("Anna", App.model.currentUser.name); // as users/get answers
		Run(game, "click Uitloggen");
		// Logging out deletes the token key, so the following start lands on the login page.
		Assert.True(Shown("LoginMenu") && !PlayerPrefs.HasKey("token"));
		Assert.True(Start() != null && Shown("LoginMenu"));

		// A token the server does not know also falls back to the login page.
		PlayerPrefs.SetString("token", "unknown");
		Start();
		Assert.True(Shown("LoginMenu"));

		server.Stop(); // no connection: the login page, and the network error on login
		game = Start();
		Assert.True(Shown("LoginMenu"));
		LogIn(game, "anna@example.org", "geheim");
		// The message shown is the socket error for the refused connection.
		Assert.Contains("refused", Text("ErrorPanel/Panel/Message"));

		var web = new HttpListener(); // a web page instead of the data: the login page, and the error on login
		web.Prefixes.Add(url.Substring(0, url.IndexOf("api/")));
		web.Start();
		// The loop answers every request with "<p>", so responses arrive but are not JSON. It ends
		// when web.Stop makes GetContext throw.
		System.Threading.Tasks.Task.Run(() => { try { while (true) using (var page = web.GetContext().Response) page.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("<p>")); } catch (HttpListenerException) { } });
		game = Start();
		Assert.True(Shown("LoginMenu"));
		LogIn(game, "anna@example.org", "geheim");
		Assert.Equal("invalid data", Text("ErrorPanel/Panel/Message"));
		web.Stop();
	}

	[Fact]
	public void RoundResultsAndTheUnlockedLevelReachTheServer()
	{
		var game = Start();
		LogIn(game, "anna@example.org", "geheim");
		StartTraining(game, "Configuration", 1);
		for (int round = 0; round < 3; round++)
			Run(game, "click Start", "touch Bumper1", "key Space", "touch Bumper2", "key Space", "wait 4");
		Assert.True(Shown("ResultMenu"));
		// Lets the last round's upload reach the server before its log file is read.
		Run(game, "wait 0.2");
		// The server writes one tab-separated line per upload: the user's email, then the form
		// fields. Three lines means one line per round.
		var log = File.ReadAllLines(Path.Combine(folder, "log.txt"));
		Assert.Equal(3, log.Length);
		Assert.All(log, l => Assert.StartsWith("anna@example.org\tdata[Log][challenge_id]=AlloOrientationConfiguration\tdata[Log][blockindex]=0\t", l));
		Assert.Contains("\tdata[Log][coins]=2\t", log[2]);
		// Index 4 is counted once, for the single start of this block.
		Assert.Equal(1, App.service.analytics.GetChallengeAnalytics(4).StartCount);

		// Dropping the token forces a new login on the next start.
		PlayerPrefs.DeleteKey("token");
		game = Start();
		LogIn(game, "anna@example.org", "geheim");
		Run(game, "click Training", "click Configuration");
		// Button index i is level i+1, so level 2 is open and level 3 is still locked.
		Assert.True(App.ui.LevelButtons[1].interactable && !App.ui.LevelButtons[2].interactable);
	}
}
