using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's web server for the tests: every request the game sends goes through the proxy to this
// listener on 127.0.0.1, which keeps what it received and answers with answer.
public static class Listener
{
    public static string answer = "";
    public static readonly List<string> requests = new List<string>();

    // Set before any test can reach Result.Play.
    [ModuleInitializer]
    internal static void Start()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() =>
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Answer(client.GetStream());
                }
            }
        }) { IsBackground = true }.Start();
    }

    static void Answer(NetworkStream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        string target = reader.ReadLine().Split(' ')[1];
        int length = 0;
        for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine())
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
            {
                length = int.Parse(line.Substring(15));
            }
        }
        char[] body = new char[length];
        reader.ReadBlock(body, 0, length);
        lock (requests)
        {
            requests.Add(target + " " + new string(body));
        }
        byte[] reply = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n{answer}");
        stream.Write(reply, 0, reply.Length);
    }
}
