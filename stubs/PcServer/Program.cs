/*
 * Stand-in for the PC game server that the phone app connects to (a game's own server, not part of
 * this project), built from the project's PridaVan.Ipc.Base server classes. IpcBroadcaster announces the REST
 * address on UDP, IpcRestServer answers server info, try-register, register, heartbeat and
 * disconnect requests from what they carry, and IpcSinkServer prints each controller message.
 * Arguments (all optional): --ip 127.0.0.1 --rest 5557 --sink 5556 --udp 48999 --game "Stand-in game"
 * --version 2.0.8.0 --max 4 --icon file. Runs until stopped (Ctrl+C).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PridaVan.Ipc.Base.Serializer;
using PridaVan.Ipc.Base.Services.Server;
using PridaVan.Ipc.Messages;

namespace PridaVan.Stubs.PcServer
{
    public static class Program
    {
        private static readonly Dictionary<string, byte> Controllers = new Dictionary<string, byte>();

        public static void Main(string[] args)
        {
            string Arg(string name, string fallback)
            {
                var i = Array.IndexOf(args, "--" + name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
            }

            string ip = Arg("ip", "127.0.0.1"), restPort = Arg("rest", "5557"), sinkPort = Arg("sink", "5556");
            int max = int.Parse(Arg("max", "4"));
            string icon = Arg("icon", null);
            var info = new ServerInfoResponse(Arg("game", "Stand-in game"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ip, sinkPort,
                Arg("version", "2.0.8.0"), icon == null ? null : File.ReadAllBytes(icon), 0, 120, 215);
            var serializer = new IpcProtobufSerializer();

            var rest = new IpcRestServer(serializer, typeof(ServerInfoRequest).Assembly, $"{ip}:{restPort}");
            rest.Respond<ServerInfoRequest, ServerInfoResponse>(request => Log("server info asked", info));
            rest.Respond<ControllerTryRegisterRequest, ControllerTryRegisterResponse>(request =>
            {
                var refusal = Refusal(request, max);
                return Log($"try-register {request.PlayerName}: {refusal ?? "ok"}", refusal == null
                    ? ControllerTryRegisterResponse.CreateSuccess() : ControllerTryRegisterResponse.CreateFailure(refusal));
            });
            rest.Respond<ControllerRegisterRequest, ControllerRegisterResponse>(request =>
            {
                lock (Controllers)
                {
                    var refusal = Refusal(request, max);
                    if (refusal != null)
                    {
                        return Log($"register {request.PlayerName}: {refusal}", ControllerRegisterResponse.CreateFailure(refusal));
                    }

                    var key = new string(request.DeviceId);
                    if (!Controllers.TryGetValue(key, out byte id))
                    {
                        id = (byte)Enumerable.Range(1, max).First(n => !Controllers.ContainsValue((byte)n));
                        Controllers[key] = id;
                    }
                    return Log($"register {request.PlayerName} ({request.ClientType}, version code {request.ClientVersionCode}): controller {id}",
                        ControllerRegisterResponse.CreateSuccess(id));
                }
            });
            rest.Respond<HeartbeatRequest, HeartbeatResponse>(request =>
            {
                lock (Controllers)
                {
                    return new HeartbeatResponse(Controllers.ContainsValue(request.ControllerId));
                }
            });
            rest.Respond<ControllerDisconnectRequest>(Disconnect);

            var sink = new IpcSinkServer(serializer, $"{ip}:{sinkPort}");
            sink.Handle<ButtonStateChangedRequest>(m => Log($"button {m.ButtonType} {(m.IsPressed ? "pressed" : "released")}", m));
            sink.Handle<JoystickStateChangedRequest>(m => Log($"joystick {(m.IsRight ? "right" : "left")} x={m.X} y={m.Y}", m));
            sink.Handle<JoystickArrowStateChangedRequest>(m => Log($"joystick arrow {m.ArrowType}", m));
            sink.Handle<ControllerDisconnectRequest>(Disconnect);

            var broadcaster = new IpcBroadcaster(serializer, int.Parse(Arg("udp", "48999")), false);
            rest.StartServerAsync();
            sink.StartServerAsync();
            broadcaster.StartBroadcastingAsync(new[] { ip }, restPort);
            Console.WriteLine($"PC server stand-in: rest {ip}:{restPort}, sink {ip}:{sinkPort}, broadcast on UDP {Arg("udp", "48999")}");
        }

        private static string Refusal(ControllerRegisterRequest request, int max)
        {
            lock (Controllers)
            {
                if (string.IsNullOrWhiteSpace(request.PlayerName)) return "Player name is empty";
                if (request.DeviceId == null || request.DeviceId.Length == 0) return "Device id is empty";
                return Controllers.ContainsKey(new string(request.DeviceId)) || Controllers.Count < max ? null : "Server is full";
            }
        }

        private static void Disconnect(ControllerDisconnectRequest request)
        {
            lock (Controllers)
            {
                foreach (var key in Controllers.Where(c => c.Value == request.ControllerId).Select(c => c.Key).ToList())
                {
                    Controllers.Remove(key);
                }
            }
            Log($"controller {request.ControllerId} disconnected", request);
        }

        private static T Log<T>(string text, T message)
        {
            Console.WriteLine(text);
            return message;
        }
    }
}
