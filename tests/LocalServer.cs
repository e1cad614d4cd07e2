// A local HTTP listener on a free port that answers every request with the given status and body
// and records what it received.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

/// <summary>
/// Status and Body are read per request, so a test may change them between calls; every response is
/// labelled as JSON.
/// </summary>
public sealed class LocalServer : IDisposable
{
    private readonly HttpListener _listener = new();
    public List<(string Method, string Url, string Body, WebHeaderCollection Headers)> Requests { get; } = [];
    public int Status { get; set; } = 200;
    public string Body { get; set; } = "{}";
    public string Url { get; }

    public LocalServer()
    {
        // Port 0 lets the OS pick a free port; the probe is stopped so HttpListener can bind the
        // same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://localhost:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        // Serving runs in the background, one request at a time.
        _ = Task.Run(ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener in Dispose makes GetContextAsync throw, which ends this loop.
            try { context = await _listener.GetContextAsync(); } catch { return; }
            using (var reader = new StreamReader(context.Request.InputStream))
                lock (Requests) Requests.Add((context.Request.HttpMethod, context.Request.Url!.PathAndQuery, reader.ReadToEnd(), (WebHeaderCollection)context.Request.Headers));
            var bytes = Encoding.UTF8.GetBytes(Body);
            context.Response.StatusCode = Status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
