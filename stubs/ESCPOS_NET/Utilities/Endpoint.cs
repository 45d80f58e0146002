// Part of the stand-in for the ESC/POS library: opens the TCP connection a "host:port" string names.
using System.Net.Sockets;

namespace ESCPOS_NET.Utilities;

public static class Endpoint
{
    public static async Task<TcpClient> ConnectAsync(string connectionString)
    {
        var separator = connectionString.LastIndexOf(':');
        var client = new TcpClient();
        try
        {
            await client.ConnectAsync(connectionString[..separator], int.Parse(connectionString[(separator + 1)..]));
            return client;
        }
        catch
        {
            client.Dispose();
            throw;
        }
    }
}
