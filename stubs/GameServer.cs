// Stand-in for the game's server: serves the files of a folder over HTTP on 127.0.0.1, and answers
// each POST (getxp.php) with "OK" after printing its fields.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class GameServer {
	/// <summary>
	/// Starts serving the folder on a free port and returns the server's address.
	/// </summary>
	public static string start(string folder) {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		Task.Run(() => {
			while (true) {
				serve(listener.GetContext(), folder);
			}
		});
		return address;
	}

	static void serve(HttpListenerContext context, string folder) {
		string name = context.Request.Url.AbsolutePath.TrimStart('/');
		string path = Path.Combine(folder, name);
		byte[] reply = new byte[0];
		if (context.Request.HttpMethod == "POST") {
			string fields = new StreamReader(context.Request.InputStream).ReadToEnd();
			Console.WriteLine("server: " + name + " " + WebUtility.UrlDecode(fields).Replace('&', ' '));
			reply = Encoding.UTF8.GetBytes("OK");
		} else if (File.Exists(path)) {
			reply = File.ReadAllBytes(path);
		} else {
			context.Response.StatusCode = 404;
		}
		context.Response.OutputStream.Write(reply);
		context.Response.Close();
	}
}
