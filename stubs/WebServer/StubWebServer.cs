// Stand-in for the game's web servers (promo list, privacy page, hash and resource files): answers
// GET and POST with the file under www/ named by the request's path, 404 otherwise. It also takes
// an absolute-form request line (GET http://host/path), as a proxy sees it, so http_proxy can
// point at it. Each request is logged.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class StubWebServer
{
	readonly TcpListener listener;
	readonly string root;
	public int Port { get; private set; }
	public event Action<string> Requested;

	public StubWebServer (int port, string root)
	{
		this.root = Path.GetFullPath (root);
		listener = new TcpListener (IPAddress.Loopback, port);
		listener.Start ();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread (Accept) { IsBackground = true }.Start ();
	}

	/// <summary>The www folder beside this project's source, found upward from the program's folder.</summary>
	public static string DefaultRoot ()
	{
		for (var d = new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent) {
			string www = Path.Combine (d.FullName, "stubs/WebServer/www");
			if (Directory.Exists (www)) return www;
		}
		return "www";
	}

	public void Stop () { listener.Stop (); }

	void Accept ()
	{
		try {
			while (true) {
				var client = listener.AcceptTcpClient ();
				new Thread (() => Serve (client)) { IsBackground = true }.Start ();
			}
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		}
	}

	static string ReadLine (Stream s)
	{
		var sb = new StringBuilder ();
		int b;
		while ((b = s.ReadByte ()) >= 0 && b != '\n') if (b != '\r') sb.Append ((char)b);
		return b < 0 && sb.Length == 0 ? null : sb.ToString ();
	}

	void Serve (TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream ()) {
			try {
				string request = ReadLine (stream);
				if (request == null) return;
				int length = 0;
				string header;
				while (!string.IsNullOrEmpty (header = ReadLine (stream)))
					if (header.StartsWith ("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse (header.Substring (15).Trim ());
				for (int i = 0; i < length && stream.ReadByte () >= 0; i++) { }
				Log (request);
				var parts = request.Split (' ');
				string target = parts.Length > 1 ? parts [1] : "/";
				Uri uri;
				string path = Uri.TryCreate (target, UriKind.Absolute, out uri) ? uri.AbsolutePath : target.Split ('?') [0];
				string file = Path.GetFullPath (Path.Combine (root, Uri.UnescapeDataString (path).TrimStart ('/')));
				bool found = (parts [0] == "GET" || parts [0] == "POST") && file.StartsWith (root) && File.Exists (file);
				byte[] body = found ? File.ReadAllBytes (file) : Encoding.ASCII.GetBytes ("Not Found");
				string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length
					+ "\r\nContent-Type: " + (found ? "application/octet-stream" : "text/plain") + "\r\nConnection: close\r\n\r\n";
				var bytes = Encoding.ASCII.GetBytes (head);
				stream.Write (bytes, 0, bytes.Length);
				stream.Write (body, 0, body.Length);
			} catch (IOException) {
			}
		}
	}

	void Log (string line)
	{
		Console.WriteLine ("[stub web server] " + line);
		var h = Requested;
		if (h != null) h (line);
	}

	/// <summary>WebServer.exe [PORT [ROOT]]: serves until killed; port 0 takes a free one.</summary>
	public static void Main (string[] args)
	{
		var server = new StubWebServer (args.Length > 0 ? int.Parse (args [0]) : 0, args.Length > 1 ? args [1] : DefaultRoot ());
		Console.WriteLine ("Listening on http://127.0.0.1:" + server.Port);
		Thread.Sleep (Timeout.Infinite);
	}
}
