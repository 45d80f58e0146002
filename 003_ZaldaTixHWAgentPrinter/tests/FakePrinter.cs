using System.Net;
using System.Net.Sockets;

namespace ZaldaTix.HWAgent.Printer.Tests;

/// <summary>
/// A printer for tests: a TCP listener on 127.0.0.1 that keeps the bytes of each connection. With
/// a status function it first answers two real-time status requests (DLE EOT n) with status(n).
/// </summary>
public sealed class FakePrinter : IDisposable
{
    private readonly TcpListener _listener;
    private readonly Func<byte, byte>? _status;
    private readonly List<MemoryStream> _connections = new();

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public FakePrinter(int port = 0, Func<byte, byte>? status = null)
    {
        _status = status;
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        _ = AcceptAsync();
    }

    private async Task AcceptAsync()
    {
        while (true)
        {
            var client = await _listener.AcceptTcpClientAsync();
            var received = new MemoryStream();
            lock (_connections)
            {
                _connections.Add(received);
            }
            _ = ReceiveAsync(client, received);
        }
    }

    private async Task ReceiveAsync(TcpClient client, MemoryStream received)
    {
        using var _ = client;
        var stream = client.GetStream();
        var buffer = new byte[65536];
        for (var request = 0; _status != null && request < 2; request++)
        {
            var command = new byte[3];
            await stream.ReadExactlyAsync(command);
            await stream.WriteAsync(new[] { _status(command[2]) });
        }
        int read;
        while ((read = await stream.ReadAsync(buffer)) > 0)
        {
            lock (_connections)
            {
                received.Write(buffer, 0, read);
            }
        }
    }

    /// <summary>Waits until the connections together hold at least length bytes; one array a connection.</summary>
    public async Task<List<byte[]>> Received(int length)
    {
        for (var waited = 0; waited < 100; waited++)
        {
            lock (_connections)
            {
                if (_connections.Sum(c => c.Length) >= length)
                {
                    return _connections.Select(c => c.ToArray()).ToList();
                }
            }
            await Task.Delay(50);
        }
        throw new TimeoutException($"The printer did not receive {length} bytes.");
    }

    public void Dispose()
    {
        _listener.Stop();
    }
}
