/*
 * Checks the NetMQ-based IPC layer. It covers protobuf round trips and message ids, request and
 * reply between IpcRestClient and IpcRestServer, one-way pushes into a sink server, topic
 * filtering through a sink proxy, UDP beacon broadcasts, and the Result and Maybe types. Each
 * networked test uses its own ports, so servers left by one test don't answer another.
 * StartRestServer registers handlers through its callback before the server starts. A separate
 * collection ends every NetMQ socket of the process, so it runs apart from the rest.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Threading;
using NetMQ;
using NetMQ.Sockets;
using PridaVan.Common;
using PridaVan.Ipc.Base;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Base.Helpers;
using PridaVan.Ipc.Base.Serializer;
using PridaVan.Ipc.Base.Services;
using PridaVan.Ipc.Base.Services.Client;
using PridaVan.Ipc.Base.Services.Server;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Attributes;
using PridaVan.Ipc.Messages.Enums;
using Xunit;

namespace PridaVan.Ipc.Tests
{
    public class IpcTests
    {
        /// <summary>
        /// Used where an answer is expected; tests that expect no answer use a one-second wait so
        /// they don't stall.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private readonly IpcProtobufSerializer _serializer = new IpcProtobufSerializer();

        /// <summary>
        /// Collects only error messages, with the exception's message appended, so tests can assert
        /// on what was logged. Info and warnings are dropped.
        /// </summary>
        internal class TestLogger : ILogger
        {
            public readonly ConcurrentQueue<string> Errors = new ConcurrentQueue<string>();
            public void Error(string msg) => Errors.Enqueue(msg);
            public void Error(string msg, Exception ex) => Errors.Enqueue(msg + ": " + ex.Message);
            public void Info(string msg) { }
            public void Info(string msg, Exception ex) { }
            public void Warning(string msg) { }
            public void Warning(string msg, Exception ex) { }
        }

        internal static IpcRestServer StartRestServer(IIpcSerializer serializer, int port, Action<IpcRestServer> respond)
        {
            // The respond callback runs before StartServerAsync, so every handler is registered
            // when the server begins serving.
            var server = new IpcRestServer(serializer, typeof(ServerInfoRequest).Assembly, "127.0.0.1:" + port, true);
            respond(server);
            server.StartServerAsync();
            return server;
        }

        [Fact]
        public void MessagesRoundTripThroughSerializer()
        {
            // The round trip must keep the name, the char-array device id, the enum and the
            // version code.
            var tryRegister = _serializer.BytesToMessage<ControllerTryRegisterRequest>(_serializer.MessageToBytes(
                new ControllerTryRegisterRequest("Ann", "dev-1".ToCharArray(), ClientType.Android, 12)));
            Assert.Equal(("Ann", "dev-1", ClientType.Android, 12),
                (tryRegister.PlayerName, new string(tryRegister.DeviceId), tryRegister.ClientType, tryRegister.ClientVersionCode));

            // Serialized by runtime type. The assertion shows the separate address and port
            // arguments come back joined as SinkAddress "address:port".
            var info = (ServerInfoResponse)_serializer.BytesToMessage(typeof(ServerInfoResponse), _serializer.MessageToBytes(typeof(ServerInfoResponse),
                new ServerInfoResponse("Game", "10:00", "127.0.0.1", "5556", "2.0.8.0", new byte[] { 1, 2 }, 1, 2, 3)));
            Assert.Equal(("Game", "127.0.0.1:5556", "2.0.8.0", 3), (info.GameName, info.SinkAddress, info.Version, info.B));
            Assert.Equal(new byte[] { 1, 2 }, info.Icon);

            // The extremes of a short survive, so X and Y keep the full 16-bit range on the wire.
            var joystick = _serializer.BytesToMessage<JoystickStateChangedRequest>(_serializer.MessageToBytes(new JoystickStateChangedRequest(true, -32768, 32767)));
            Assert.Equal((true, (short)-32768, (short)32767), (joystick.IsRight, joystick.X, joystick.Y));
        }

        [Theory]
        [InlineData(typeof(ButtonStateChangedRequest), 0)]
        [InlineData(typeof(ControllerRegisterRequest), 2)]
        [InlineData(typeof(ControllerTryRegisterRequest), 7)]
        [InlineData(typeof(HeartbeatResponse), 0)]
        public void MessageIdsRouteEachRequestType(Type type, int id)
        {
            // Each message type carries an id attribute used for routing; these values pin the ids
            // on the wire.
            Assert.Equal(id, type.GetIdAttributeValue());
        }

        [Fact]
        public void RestClientGetsServerAnswers()
        {
            var disconnected = new ConcurrentQueue<byte>();
            using (var server = StartRestServer(_serializer, 47201, s =>
            {
                // The reply's IsConnected is true only for controller 3, so the requests for 3 and
                // 4 give true and false.
                s.Respond<HeartbeatRequest, HeartbeatResponse>(r => new HeartbeatResponse(r.ControllerId == 3));
                s.Respond<ControllerDisconnectRequest>(r => disconnected.Enqueue(r.ControllerId));
            }))
            using (var client = new IpcRestClient(_serializer, new TestLogger(), "127.0.0.1:47201"))
            {
                Assert.True(client.Request<HeartbeatRequest, HeartbeatResponse>(new HeartbeatRequest(3)).IsConnected);
                Assert.True(client.TryRequest(new HeartbeatRequest(4), out HeartbeatResponse response, Wait));
                Assert.False(response.IsConnected);
                // This request has no response type. TryRequest returns true once the server
                // acknowledges, and by then the handler has recorded the id.
                Assert.True(client.TryRequest(new ControllerDisconnectRequest(3), Wait));
                Assert.Equal(new byte[] { 3 }, disconnected.ToArray());
            }
        }

        [Fact]
        public void RequestsWithoutAnswerFail()
        {
            var shortWait = TimeSpan.FromSeconds(1);
            using (var nobody = new IpcRestClient(_serializer, new TestLogger(), "127.0.0.1:47211"))
            {
                // With no server on the port, TryRequest gives up after the wait, returns false
                // and leaves the response null.
                Assert.False(nobody.TryRequest(new ServerInfoRequest(), out ServerInfoResponse response, shortWait));
                Assert.Null(response);
            }

            // The server has no handler for the request's type, so it never answers.
            using (var server = StartRestServer(_serializer, 47212, s => s.Respond<HeartbeatRequest, HeartbeatResponse>(r => new HeartbeatResponse(true))))
            using (var client = new IpcRestClient(_serializer, new TestLogger(), "127.0.0.1:47212"))
            {
                Assert.False(client.TryRequest(new ControllerDisconnectRequest(1), shortWait));
                // The same client asks again after each timeout.
                Assert.False(client.TryRequest(new ServerInfoRequest(), out ServerInfoResponse _, shortWait));
                // After two timeouts the same client still gets a true answer, so a timed-out
                // request does not leave it unusable.
                Assert.True(client.TryRequest(new HeartbeatRequest(1), out HeartbeatResponse answer, Wait) && answer.IsConnected);
            }
        }

        [Fact]
        public void RestServerKeepsServingAfterFailedRequests()
        {
            var shortWait = TimeSpan.FromSeconds(1);
            using (var server = StartRestServer(_serializer, 47213, s =>
            {
                // For controller 1 the handler returns null, which the client sees as a failed
                // request rather than an answer.
                s.Respond<HeartbeatRequest, HeartbeatResponse>(r => r.ControllerId == 1 ? null : new HeartbeatResponse(true));
                s.Respond<ServerInfoRequest, ServerInfoResponse>(r => throw new InvalidOperationException("broken"));
                s.Respond<ControllerDisconnectRequest>(r => throw new InvalidOperationException("broken"));
            }))
            using (var client = new IpcRestClient(_serializer, new TestLogger(), "127.0.0.1:47213"))
            using (var raw = new RequestSocket(">tcp://127.0.0.1:47213"))
            {
                Assert.False(client.TryRequest(new HeartbeatRequest(1), out HeartbeatResponse response, shortWait));
                Assert.False(client.TryRequest(new ServerInfoRequest(), out ServerInfoResponse _, shortWait));
                // A throwing handler for a request without a response sends the client an error
                // signal, and TryRequest turns it into this exception. A throwing handler that has
                // a response type only makes TryRequest return false.
                Assert.Equal("IPC server errors", Assert.Throws<Exception>(() => client.TryRequest(new ControllerDisconnectRequest(1), Wait)).Message);
                // A disconnect whose data does not deserialize gets the error signal too.
                raw.SendMoreFrame(new byte[] { 1 }).SendFrame(new byte[] { 0x0F });
                Assert.True(raw.TryReceiveSignal(Wait, out bool ok));
                Assert.False(ok);
                // A final heartbeat shows the server still serves after every kind of failure
                // above.
                Assert.True(client.TryRequest(new HeartbeatRequest(2), out response, Wait) && response.IsConnected);
            }
        }

        [Fact]
        public void PushesReachSinkServerWithAndWithoutTopic()
        {
            var received = new BlockingCollection<object>();
            using (var sink = new IpcSinkServer(_serializer, "127.0.0.1:47221", true))
            using (var client = new IpcPushClient(_serializer, "127.0.0.1:47221"))
            {
                // Handlers are registered before StartServerAsync so that they are in place when
                // the pushes below arrive.
                sink.Handle<ButtonStateChangedRequest>(m => received.Add(m));
                sink.Handle<JoystickArrowStateChangedRequest>(m => received.Add(m));
                // The joystick handler throws, and the takes below expect the button and then the
                // arrow message next, so the throw loses only that one message.
                sink.Handle<JoystickStateChangedRequest>(m => throw new InvalidOperationException("broken"));
                sink.StartServerAsync();

                client.Push(new JoystickStateChangedRequest(true, 1, 2));
                client.Push(new ButtonStateChangedRequest(ButtonType.L2, true));
                // The push with a topic prefix reaches the same sink and is handled like the
                // pushes without one.
                client.PushWithTopic(new byte[] { 9 }, new JoystickArrowStateChangedRequest(ArrowType.Up | ArrowType.Right));

                Assert.True(received.TryTake(out object first, Wait));
                Assert.Equal((ButtonType.L2, true), (((ButtonStateChangedRequest)first).ButtonType, ((ButtonStateChangedRequest)first).IsPressed));
                Assert.True(received.TryTake(out object second, Wait));
                Assert.Equal(ArrowType.Up | ArrowType.Right, ((JoystickArrowStateChangedRequest)second).ArrowType);
            }
        }

        [Fact]
        public void ProxyHandsOnOnlyTheLocalSinksTopic()
        {
            var received = new BlockingCollection<ButtonStateChangedRequest>();
            // The proxy takes published frames on its TCP front and passes them to the in-process
            // back end that the local sink reads. The local sink is set up with topic 5.
            var proxy = new IpcSinkServerProxy("tcp://127.0.0.1:47231", "inproc://testSinkProxy", true);
            using (var local = new IpcSinkServerLocal(_serializer, new byte[] { 5 }, "inproc://testSinkProxy", true))
            using (var publisher = new PublisherSocket(">tcp://127.0.0.1:47231"))
            {
                proxy.StartServerAsync();
                // A message whose handler throws (X) leaves the local sink receiving.
                local.Handle<ButtonStateChangedRequest>(m => received.Add(m.ButtonType == ButtonType.X ? throw new InvalidOperationException("broken") : m));
                local.StartServerAsync();

                // Subscriptions reach the publisher some time after connecting, so send until heard.
                ButtonStateChangedRequest heard = null;
                for (var i = 0; i < 80 && heard == null; i++)
                {
                    // Each round sends topic 5 with X, whose handler throws; topic 6 with B, which
                    // is not this sink's topic; and topic 5 with A, the only one that should be
                    // handled.
                    foreach (var (topic, button) in new[] { ((byte)5, ButtonType.X), ((byte)6, ButtonType.B), ((byte)5, ButtonType.A) })
                    {
                        // Three frames: the topic byte, a single zero byte, then the serialized
                        // message.
                        publisher.SendMoreFrame(new[] { topic }).SendMoreFrame(new byte[] { 0 })
                            .SendFrame(_serializer.MessageToBytes(new ButtonStateChangedRequest(button, true)));
                    }
                    received.TryTake(out heard, 250);
                }

                // The first message heard must be A: B was filtered out by its topic and X was
                // lost in its throwing handler.
                Assert.Equal(ButtonType.A, heard?.ButtonType);
                // Drains what later rounds delivered; anything but A fails the test.
                while (received.TryTake(out heard, 500))
                {
                    Assert.Equal(ButtonType.A, heard.ButtonType);
                }
                // The proxy is outside the using block, so it is disposed here.
                proxy.Dispose();
            }
        }

        [Fact]
        public void BroadcastIsHeardOnLoopback()
        {
            var heard = new BlockingCollection<ServerBroadcastDto>();
            var logger = new TestLogger();
            // The broadcaster and listener share this UDP port. Announcing port "5557" for the
            // loopback address yields a RestAddress that joins the two.
            IIpcBroadcaster broadcaster = new IpcBroadcaster(_serializer, 48911, true);
            using (broadcaster)
            using (IIpcBroadcastListener<ServerBroadcastDto> listener = new IpcBroadcastListener<ServerBroadcastDto>(_serializer, logger, 48911, true))
            {
                listener.OnBroadcastsReceive += (sender, e) => heard.Add(e.Dto);
                listener.StartListenningAsync();
                broadcaster.StartBroadcastingAsync(new[] { "127.0.0.1" }, "5557");

                Assert.True(heard.TryTake(out ServerBroadcastDto dto, TimeSpan.FromSeconds(30)));
                Assert.Equal("127.0.0.1:5557", dto.RestAddress);
                Assert.Empty(logger.Errors);
                // Both the broadcaster's and the listener's beacon listen on the port.
                Assert.True(ConnectionHelper.IsUdpPortTaken(48911));
            }
        }

        [Fact]
        public void ListenerSkipsForeignBeacons()
        {
            var heard = new BlockingCollection<ServerBroadcastDto>();
            var logger = new TestLogger();
            IIpcBroadcaster broadcaster = new IpcBroadcaster(_serializer, 48914, true);
            using (broadcaster)
            using (var foreign = new NetMQBeacon())
            using (IIpcBroadcastListener<ServerBroadcastDto> listener = new IpcBroadcastListener<ServerBroadcastDto>(_serializer, logger, 48914, true))
            {
                listener.OnBroadcastsReceive += (sender, e) => heard.Add(e.Dto);
                listener.StartListenningAsync();
                // A plain NetMQ beacon on the same port publishes, every 200 ms, one byte that is
                // not a valid broadcast message.
                foreign.Configure(48914, "loopback");
                foreign.Publish(new byte[] { 0x0F }, TimeSpan.FromMilliseconds(200));
                // Waits until the listener has logged a failed message, so the bad beacon is known
                // to have arrived before the real broadcaster starts.
                Assert.True(SpinWait.SpinUntil(() => !logger.Errors.IsEmpty, Wait));
                broadcaster.StartBroadcastingAsync(new[] { "127.0.0.1" }, "5557");

                // The real broadcast still gets through after the bad beacons, and the error log
                // names the failed deserializing.
                Assert.True(heard.TryTake(out ServerBroadcastDto dto, TimeSpan.FromSeconds(30)));
                Assert.Contains(logger.Errors, e => e.StartsWith("Error while deserializing broadcast message"));
            }
        }

        [Fact]
        public void ListenerBroadcasterAndProxyStopRightAfterStartAndStartAgain()
        {
            var listener = new IpcBroadcastListener<ServerBroadcastDto>(_serializer, new TestLogger(), 48912, true);
            var broadcaster = new IpcBroadcaster(_serializer, 48913, true);
            // The start and stop cycles run on a task with a 20-second limit, so a stop that hangs
            // fails the test instead of blocking the run.
            Assert.True(Task.Run(() =>
            {
                for (var i = 0; i < 3; i++)
                {
                    listener.StartListenningAsync();
                    listener.StopListenning();
                    broadcaster.StartBroadcastingAsync(new[] { "127.0.0.1" }, "5557");
                    broadcaster.StopBroadcasting();
                    // The endpoints carry the loop index, so each proxy binds new names.
                    var proxy = new IpcSinkServerProxy($"inproc://stoppedProxyFront{i}", $"inproc://stoppedProxyBack{i}", true);
                    proxy.StartServerAsync();
                    proxy.Dispose();
                }
            }).Wait(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void FailureStatesCarryTheirError()
        {
            // A plain Result failure keeps its text in ErrorInfo, while Result<int> keeps its code
            // in Error.
            var failure = Result.CreateFailure("refused");
            Assert.Equal((false, "refused"), (failure.Success, failure.ErrorInfo));
            Assert.Equal((false, 104), (Result<int>.CreateFailure(104).Success, Result<int>.CreateFailure(104).Error));
            Assert.True(Result<int>.CreateSuccess().Success);

            // A warning keeps both the result and the warning and leaves Error null; a failure
            // keeps only the error.
            var warning = Maybe<string, string, string>.CreateWarning("value", "careful");
            Assert.Equal((ResultState.Warning, "value", (string)null, "careful"), (warning.State, warning.Result, warning.Error, warning.Warning));
            var error = Maybe<string, string, string>.CreateFailure("broken");
            Assert.Equal((ResultState.Error, (string)null, "broken"), (error.State, error.Result, error.Error));
            var maybe = Maybe<string, int>.CreateFailure(7);
            Assert.Equal((false, (string)null, 7), (maybe.Success, maybe.Result, maybe.Error));
            Assert.False(Maybe<string>.CreateFailure().Success);
            // ToDebugString(2) renders only the first two bytes, 1 and 2, giving "12".
            Assert.Equal("12", new byte[] { 1, 2, 3 }.ToDebugString(2));
        }
    }

    /// <summary>
    /// Parallel runs are disabled for this collection, and the test class below belongs to it.
    /// </summary>
    [CollectionDefinition(nameof(CloseIpcCollection), DisableParallelization = true)]
    public class CloseIpcCollection { }

    // NetMQConfig.Cleanup ends every socket of the process, so this runs alone after the others.
    [Collection(nameof(CloseIpcCollection))]
    public class CloseIpcConnectionsTests
    {
        [Fact]
        public void CloseIpcConnectionsEndsOpenSocketsAndLetsNewOnesWork()
        {
            var serializer = new IpcProtobufSerializer();
            // The client is created before the cleanup, so the test can check what happens to a
            // socket that already exists.
            var open = new IpcRestClient(serializer, new IpcTests.TestLogger(), "127.0.0.1:47241");

            // Ends every NetMQ socket in the process, including the client above.
            IpcService.CloseIpcConnections();

            // The old client now throws TerminatingException instead of timing out.
            Assert.Throws<TerminatingException>(() => open.TryRequest(new ServerInfoRequest(), out ServerInfoResponse _, TimeSpan.FromSeconds(1)));
            // Sockets made after the cleanup still work, shown by a full heartbeat exchange.
            using (var server = IpcTests.StartRestServer(serializer, 47242, s => s.Respond<HeartbeatRequest, HeartbeatResponse>(r => new HeartbeatResponse(true))))
            using (var client = new IpcRestClient(serializer, new IpcTests.TestLogger(), "127.0.0.1:47242"))
            {
                Assert.True(client.TryRequest(new HeartbeatRequest(1), out HeartbeatResponse response, TimeSpan.FromSeconds(20)));
                Assert.True(response.IsConnected);
            }
        }
    }
}
