// Stand-in for the licence server behind OnlineActivation (not the real server): a tiny HTTP server on loopback that
// answers every request "ERROR%<reason>". It never activates anything.
// Usage: dotnet run --project stubs/ActivationServer [port]   (default 80; point www.activation-server.example at 127.0.0.1)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class ActivationServer {
	public const string Refusal = "ERROR%Activation refused: this licence server does not know that user name and password.";

	public static void Main (string[] args) {
		var listener = new TcpListener (IPAddress.Loopback, args.Length > 0 ? int.Parse (args[0]) : 80);
		listener.Start ();
		Console.WriteLine ("Activation server stand-in listening on " + listener.LocalEndpoint);
		while (true) {
			var client = listener.AcceptTcpClient ();
			Task.Run (() => answer (client));
		}
	}

	static void answer (TcpClient client) {
		using (client) {
			try {
				var stream = client.GetStream ();
				var reader = new StreamReader (stream, Encoding.ASCII);
				string line;
				int length = 0;
				if (reader.ReadLine () == null) return;
				while (!string.IsNullOrEmpty (line = reader.ReadLine ()))
					if (line.StartsWith ("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse (line.Substring (15).Trim ());
				var body = new char[length];
				for (int read = 0; read < length;) { int n = reader.Read (body, read, length - read); if (n <= 0) break; read += n; }
				byte[] answer = Encoding.UTF8.GetBytes (Refusal);
				byte[] head = Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write (head, 0, head.Length);
				stream.Write (answer, 0, answer.Length);
			} catch (IOException) {}
		}
	}
}
