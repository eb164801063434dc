using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Services;

namespace ZALVAVIA.Tests
{
    public class ServerClientTests
    {
        [Fact]
        public void ClientGetsOverLoopbackThePredictionsTheServerComputed()
        {
            TestApp app = TestApp.Started;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ServerService server = new ServerService(app.LogService, app.PredictionsService, IPAddress.Loopback, port, 5, 0);
            Task.Factory.StartNew(server.Start, TaskCreationOptions.LongRunning);
            try
            {
                ClientService client = new ClientService("localhost", port);
                SpinWait.SpinUntil(() => client.Connected, 5000);

                PredictionsResponse response = client.Request(new PredictionsRequest { Text = "mais", Language = 1, Classic = 2, PreviousWord = "" });

                Assert.Equal(new[] { "mais", "maison" }, response.Predictions);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
