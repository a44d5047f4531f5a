// Stand-in for the game's data server (not its code): a small HTTP server on 127.0.0.1 that answers the calls that
// DataService makes, at /api/<page>.json. Users come from a file, one a line: email,password,name,perspective.
// Tokens are made at login; tokens and progress are kept in memory while it runs; round logs are appended to
// log.txt beside the users file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Server
{
	public class DataServer
	{
		class User { public string email, password, name, progress = "0,0,0,0,0,0"; public int perspective; }

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
		readonly string logFile;

		public DataServer(int port, string usersFile)
		{
			foreach (var line in File.ReadAllLines(usersFile).Where(l => l.Trim().Length > 0))
			{
				var f = line.Split(',').Select(s => s.Trim()).ToArray();
				users[f[0]] = new User { email = f[0], password = f[1], name = f[2], perspective = int.Parse(f[3]) };
			}
			logFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(usersFile)), "log.txt");
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = await listener.GetContextAsync(); }
					catch (Exception) { return; }
					lock (this) Answer(context);
				}
			});
		}

		public void Stop() { listener.Close(); }

		static Dictionary<string, string> Form(HttpListenerRequest request)
		{
			var form = new Dictionary<string, string>();
			if (!request.HasEntityBody) return form;
			var body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			foreach (var pair in body.Split('&').Where(p => p.Length > 0))
			{
				var kv = pair.Split(new[] { '=' }, 2);
				form[WebUtility.UrlDecode(kv[0]).Trim()] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			return form;
		}

		void Answer(HttpListenerContext context)
		{
			var path = context.Request.Url.AbsolutePath;
			int status = 200;
			object answer;
			if (!path.StartsWith("/api/") || !path.EndsWith(".json")) { status = 404; answer = new { result = false, error = "NOT_FOUND" }; }
			else
			{
				var page = path.Substring(5, path.Length - 10).Split('/');
				var form = Form(context.Request);
				User user = null;
				string v;
				if (page.Length == 2 && page[0] == "users" && page[1] == "login")
				{
					if (form.TryGetValue("data[User][email]", out v) && users.TryGetValue(v, out user) && form.TryGetValue("data[User][password]", out v) && user.password == v)
					{
						var token = Guid.NewGuid().ToString("N");
						tokens[token] = user;
						answer = UserAnswer(user, token);
					}
					else { status = 401; answer = new { result = false, error = "INVALID_CREDENTIALS" }; }
				}
				else if (page.Length == 3 && page[0] == "users" && tokens.TryGetValue(page[2], out user))
				{
					switch (page[1])
					{
						case "get": answer = UserAnswer(user, page[2]); break;
						case "updateProgress":
							if (form.TryGetValue("data[User][progress]", out v)) user.progress = v;
							answer = new { result = true };
							break;
						case "log":
							File.AppendAllText(logFile, user.email + "\t" + string.Join("\t", form.Select(p => p.Key + "=" + p.Value.Replace("\t", " ").Replace("\n", " "))) + "\n");
							answer = new { result = true };
							break;
						default: status = 404; answer = new { result = false, error = "NOT_FOUND" }; break;
					}
				}
				else { status = 401; answer = new { result = false, error = "INVALID_TOKEN" }; }
			}
			var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static object UserAnswer(User user, string token)
		{
			return new { user.email, user.name, user.perspective, user.progress, token };
		}

		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: DataServer PORT USERSFILE");
				return 2;
			}
			var server = new DataServer(int.Parse(args[0]), args[1]);
			server.Start();
			Console.WriteLine("data server at http://127.0.0.1:" + args[0] + "/api/{0}.json");
			new System.Threading.ManualResetEvent(false).WaitOne();
			return 0;
		}
	}
}
