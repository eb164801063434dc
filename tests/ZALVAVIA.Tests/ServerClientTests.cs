using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Services;

namespace ZALVAVIA.Tests
{
    public class ServerClientTests
    {
        private static readonly Serializer _requests = new Serializer(typeof(PredictionsRequest));
        private static readonly Serializer _responses = new Serializer(typeof(PredictionsResponse));

        [Fact]
        public void ClientGetsOverLoopbackThePredictionsTheServerComputed()
        {
            TestApp app = TestApp.Started;
            // Port 0 asks the system for a free port. The probe is stopped so the server can bind
            // that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ServerService server = new ServerService(app.LogService, app.PredictionsService, IPAddress.Loopback, port, 5, 100);
            // LongRunning gives Start a thread of its own, so the test thread stays free.
            Task.Factory.StartNew(server.Start, TaskCreationOptions.LongRunning);
            try
            {
                // A request that fails is answered with nothing; its client then resets the
                // connection, which ends that client alone.
                TcpClient failing = null;
                // Retries the connection until the server listens, for up to 5 s.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    try
                    {
                        (failing = new TcpClient()).Connect(IPAddress.Loopback, port);
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }, 5000));
                // Language 9 makes the request fail, and the answer holds no predictions.
                Assert.Empty(Send(failing, new PredictionsRequest { Text = "mais", Language = 9, Classic = 2, PreviousWord = "" }, false));
                // Closing with a zero linger resets the connection instead of closing it
                // gracefully.
                failing.Client.Close(0);
                // Lets the server handle the reset before the next client connects.
                Thread.Sleep(200);

                ClientService client = new ClientService("localhost", port);
                // The client connects in the background, so its state is polled.
                SpinWait.SpinUntil(() => client.Connected, 5000);

                PredictionsResponse response = client.Request(new PredictionsRequest { Text = "mais", Language = 1, Classic = 2, PreviousWord = "" });

                Assert.Equal(new[] { "mais", "maison" }, response.Predictions);

                // The last request is answered after its client stopped sending.
                using (TcpClient stopping = new TcpClient())
                {
                    stopping.Connect(IPAddress.Loopback, port);
                    // After the send side is shut down, the answer can still be read.
                    Assert.Equal(new[] { "pomme" }, Send(stopping, new PredictionsRequest { Text = "pom", Language = 1, Classic = 1, PreviousWord = "" }, true));
                }
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// Sends the request, and stops sending when told to, then reads the answer's predictions.
        /// </summary>
        private static System.Collections.Generic.List<string> Send(TcpClient client, PredictionsRequest request, bool stop)
        {
            NetworkStream stream = client.GetStream();
            // Makes ReadLine fail after 5 s instead of waiting for ever.
            client.ReceiveTimeout = 5000;
            // Each message is one line. AutoFlush sends it before the read. The writer is not
            // disposed, because disposing it would close the network stream.
            new StreamWriter(stream) { AutoFlush = true }.WriteLine(_requests.Serialize(request));
            if (stop)
            {
                client.Client.Shutdown(SocketShutdown.Send);
            }

            // The reader may buffer past the first line, so it serves only this one answer per
            // client.
            return ((PredictionsResponse)_responses.Deserialize(new StreamReader(stream).ReadLine())).Predictions;
        }
    }
}
