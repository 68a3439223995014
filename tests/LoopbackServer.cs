using System.Net;
using System.Net.Sockets;

namespace Meldabex.Tests;

/// <summary>A one-handler HTTP server on a free loopback port, for tests of the connection.</summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();

    public LoopbackServer(Func<HttpListenerContext, Task> handle)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Once the listener is closed, GetContextAsync throws and the loop returns
                // quietly.
                try { ctx = await _listener.GetContextAsync(); } catch { return; }
                _ = Task.Run(async () =>
                {
                    // Each request runs on its own task, so a slow handler does not hold up the
                    // next request; if the handler throws, the exception is dropped and the
                    // response is not closed here.
                    try { await handle(ctx); ctx.Response.Close(); } catch { }
                });
            }
        });
    }

    public string Url { get; }

    public void Dispose() => _listener.Close();
}
