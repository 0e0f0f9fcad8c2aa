// Stand-in for the game's own server that WWWManager asks whether to show the other game's link:
// answers every POST with the reply it was given, on 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class OtherGameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Url;

	public OtherGameServer(string reply)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				byte[] body = Encoding.UTF8.GetBytes(reply);
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		});
	}

	public void Dispose() => listener.Close();
}
