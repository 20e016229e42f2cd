// Stand-in for the meeting server, which commands the venues' machines and cannot be had here.
// It listens on 127.0.0.1 (port from the command line, default 8899, then an optional password),
// answers the logon, prints the rosters and votes it gets, acknowledges each SendVote, and sends
// the commands typed on its console to every logged-on client.
using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

// Top-level statements set up state that the console loop, AcceptLoop and each Serve task share:
// clients maps each logged-on socket to its own one-slot semaphore, which Send takes so that a
// broadcast and an acknowledgement never write to one socket at once, and vote keeps the last
// start command so that stop resends its ItemCount with StartVote set to Stop. A socket joins
// clients only after its password matches, and leaves once its receive loop ends.
int port = args.Length > 0 ? int.Parse(args[0]) : 8899;
string password = args.Length > 1 ? args[1] : "";
var clients = new ConcurrentDictionary<WebSocket, SemaphoreSlim>();
JsonObject vote = new JsonObject { ["StartVote"] = "Vote", ["ItemCount"] = 0 };

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Meeting server on ws://127.0.0.1:{port}/" + (password == "" ? "" : " (password set)"));
Console.WriteLine("Commands: start N | stop | clear | image FILE | quit");
_ = Task.Run(AcceptLoop);

while (Console.ReadLine() is string line)
{
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    switch (words[0].ToLowerInvariant())
    {
        case "start":
            vote = new JsonObject { ["StartVote"] = "Vote", ["ItemCount"] = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 4 };
            await Broadcast(vote.ToJsonString());
            break;
        case "stop":
            var stop = (JsonObject)vote.DeepClone();
            stop["StartVote"] = "Stop";
            await Broadcast(stop.ToJsonString());
            break;
        case "clear":
            await Broadcast("{\"ClearVote\":\"\"}");
            break;
        case "image":
            if (words.Length > 1 && File.Exists(words[1])) await Broadcast(File.ReadAllBytes(words[1]));
            else Console.WriteLine("No such file");
            break;
        case "quit":
            return;
        default:
            Console.WriteLine("Commands: start N | stop | clear | image FILE | quit");
            break;
    }
}

async Task AcceptLoop()
{
    while (true)
    {
        HttpListenerContext context = await listener.GetContextAsync();
        if (!context.Request.IsWebSocketRequest)
        {
            context.Response.StatusCode = 400;
            context.Response.Close();
            continue;
        }
        _ = Task.Run(() => Serve(context));
    }
}

async Task Serve(HttpListenerContext context)
{
    string name = context.Request.Headers["Name"] ?? "";
    string pwd = context.Request.Headers["Pwd"] ?? "";
    WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
    var gate = new SemaphoreSlim(1);
    if (pwd != password)
    {
        Console.WriteLine($"Logon refused: {name}");
        await Send(socket, gate, "{\"KeyLogon\":\"Wrong password\"}");
        await socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "Wrong password", CancellationToken.None);
        return;
    }
    Console.WriteLine($"Logon: {name}");
    await Send(socket, gate, "{\"KeyLogon\":\"OK\"}");
    clients[socket] = gate;
    try
    {
        var buffer = new byte[65536];
        var message = new MemoryStream();
        while (socket.State == WebSocketState.Open)
        {
            WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
            if (result.MessageType == WebSocketMessageType.Close)
            {
                await gate.WaitAsync();
                try { await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); }
                finally { gate.Release(); }
                break;
            }
            message.Write(buffer, 0, result.Count);
            if (!result.EndOfMessage) continue;
            string text = Encoding.UTF8.GetString(message.ToArray());
            message.SetLength(0);
            Console.WriteLine($"{name}: {text}");
            JsonObject data = JsonNode.Parse(text) as JsonObject;
            if (data != null && (string)data["SendType"] == "SendVote")
            {
                var ack = new JsonObject { ["SendVoteAck"] = "" };
                foreach (string key in new[] { "KeyID", "KeyValue", "Speed", "Time" }) ack[key] = data[key]?.DeepClone();
                await Send(socket, gate, ack.ToJsonString());
            }
        }
    }
    catch (Exception ex)
    {
        Console.WriteLine($"{name}: {ex.Message}");
    }
    clients.TryRemove(socket, out _);
    Console.WriteLine($"Logged off: {name}");
}

async Task Broadcast(object frame)
{
    foreach (var pair in clients) await Send(pair.Key, pair.Value, frame);
    Console.WriteLine($"Sent to {clients.Count} client(s)");
}

async Task Send(WebSocket socket, SemaphoreSlim gate, object frame)
{
    await gate.WaitAsync();
    try
    {
        if (frame is byte[] bytes) await socket.SendAsync(bytes, WebSocketMessageType.Binary, true, CancellationToken.None);
        else await socket.SendAsync(Encoding.UTF8.GetBytes((string)frame), WebSocketMessageType.Text, true, CancellationToken.None);
    }
    catch (Exception ex)
    {
        Console.WriteLine(ex.Message);
    }
    finally
    {
        gate.Release();
    }
}
