// Stand-in for the Discord desktop app, which can't be had here. It listens where the DiscordRichPresence
// package looks first, the Unix socket $XDG_RUNTIME_DIR/discord-ipc-0, reads its frames (int32 LE opcode,
// int32 LE length, JSON), answers the handshake with READY and prints the details and state of each SET_ACTIVITY.
// Start it before the game, with the same XDG_RUNTIME_DIR: dotnet run --project stubs/DiscordApp
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class DiscordAppStandIn : IDisposable
{
    private const int Handshake = 0, Frame = 1, Close = 2, Ping = 3, Pong = 4;

    private readonly Socket _listener;
    private readonly List<(string details, string state)> _activities = new List<(string, string)>();

    public string SocketPath { get; }

    public event Action<string, string> ActivityReceived;

    public DiscordAppStandIn(string socketPath)
    {
        SocketPath = socketPath;
        if (File.Exists(socketPath)) File.Delete(socketPath);
        _listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
        _listener.Bind(new UnixDomainSocketEndPoint(socketPath));
        _listener.Listen(4);
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public static string DefaultPath => Path.Combine(Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR") ?? "/tmp", "discord-ipc-0");

    public List<(string details, string state)> Activities
    {
        get { lock (_activities) return new List<(string, string)>(_activities); }
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                Socket client = _listener.Accept();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }

    private void Serve(Socket client)
    {
        using var stream = new NetworkStream(client, true);
        try
        {
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null) return;
                int opcode = BitConverter.ToInt32(header, 0);
                byte[] body = ReadExactly(stream, BitConverter.ToInt32(header, 4));
                if (body == null) return;
                JsonNode message = JsonNode.Parse(Encoding.UTF8.GetString(body));

                switch (opcode)
                {
                    case Handshake:
                        // Any handshake, whatever its client id, gets this fixed READY with a
                        // made-up user, where the Discord app answers with the signed-in account.
                        Send(stream, Frame, new JsonObject
                        {
                            ["cmd"] = "DISPATCH",
                            ["evt"] = "READY",
                            ["data"] = new JsonObject
                            {
                                ["v"] = 1,
                                ["config"] = new JsonObject { ["cdn_host"] = "localhost", ["api_endpoint"] = "//localhost/api", ["environment"] = "stand-in" },
                                ["user"] = new JsonObject { ["id"] = "1", ["username"] = "stand-in", ["discriminator"] = "0", ["avatar"] = null }
                            }
                        });
                        break;
                    case Frame:
                        if ((string)message?["cmd"] == "SET_ACTIVITY")
                        {
                            JsonNode activity = message["args"]?["activity"];
                            string details = (string)activity?["details"];
                            string state = (string)activity?["state"];
                            lock (_activities) _activities.Add((details, state));
                            ActivityReceived?.Invoke(details, state);
                        }
                        // Every frame command gets this reply, with a null evt and the sent
                        // activity copied back as data, while the Discord app answers each command
                        // after its own kind and sends an ERROR event for one it rejects.
                        Send(stream, Frame, new JsonObject
                        {
                            ["cmd"] = (string)message?["cmd"],
                            ["data"] = message?["args"]?["activity"]?.DeepClone(),
                            ["evt"] = null,
                            ["nonce"] = (string)message?["nonce"]
                        });
                        break;
                    case Ping:
                        Send(stream, Pong, message);
                        break;
                    case Close:
                        return;
                }
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is JsonException || e is ObjectDisposedException) { }
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n == 0) return null;
            read += n;
        }
        return buffer;
    }

    private static void Send(Stream stream, int opcode, JsonNode payload)
    {
        byte[] body = Encoding.UTF8.GetBytes(payload?.ToJsonString() ?? "{}");
        byte[] frame = new byte[8 + body.Length];
        BitConverter.GetBytes(opcode).CopyTo(frame, 0);
        BitConverter.GetBytes(body.Length).CopyTo(frame, 4);
        body.CopyTo(frame, 8);
        stream.Write(frame, 0, frame.Length);
        stream.Flush();
    }

    public void Dispose()
    {
        _listener.Dispose();
        if (File.Exists(SocketPath)) File.Delete(SocketPath);
    }

    public static void Main()
    {
        using var app = new DiscordAppStandIn(DefaultPath);
        Console.WriteLine($"Discord stand-in listening on {app.SocketPath}");
        app.ActivityReceived += (details, state) => Console.WriteLine($"{details} | {state}");
        Thread.Sleep(Timeout.Infinite);
    }
}
