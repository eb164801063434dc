using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Services.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Services
{
    public class ServerService
    {
        private bool _running;
        private Log.Log _log;
        private TcpListener _server;
        private Serializer _requestSerializer;
        private Serializer _responseSerializer;
        private PredictionsService _predictionsService;
        private Dictionary<int, int> _requestsByClient;

        public int MaxIncompleteRequests;
        public int MinTimeBetweenRequests;
        private long mean;
        private long preds = 1;

        public ServerService(LogService logService, PredictionsService predictionService, IPAddress address,
            int port, int maxIncompleteRequests, int minTimeBetweenRequests)
        {
            _log = new Log.Log(logService, GetType().Name);
            _log.Info("Initializing...");

            MaxIncompleteRequests = maxIncompleteRequests;
            MinTimeBetweenRequests = minTimeBetweenRequests;

            _server = new TcpListener(address, port);
            _requestSerializer = new Serializer(typeof(PredictionsRequest));
            _responseSerializer = new Serializer(typeof(PredictionsResponse));
            _predictionsService = predictionService;
            _requestsByClient = new Dictionary<int, int>();
        }

        private void HandleClient(object obj)
        {
            int thread = Thread.CurrentThread.ManagedThreadId;
            Stopwatch sw = new Stopwatch();
            TcpClient client = (TcpClient)obj;
            StreamWriter _streamWriter = new StreamWriter(client.GetStream(), Encoding.UTF8);
            StreamReader _streamReader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string data = null;

            _requestsByClient.Add(thread, 0);

            while (client.GetStream().CanRead)
            {
                data = _streamReader.ReadLine();
                if (data == null) break;
                
                if(_requestsByClient[thread] <= MaxIncompleteRequests)
                {
                    int task = ++_requestsByClient[thread];
                    _log.Info("Client #{0} sent : '{1}' ({2}/{3})", thread, data, task, _requestsByClient[thread]);

                    Task.Run(() => 
                    {
                        if (MinTimeBetweenRequests >= 20) Thread.Sleep(MinTimeBetweenRequests);
                        if(task == _requestsByClient[thread])
                        {
                            PredictionsRequest request = (PredictionsRequest)_requestSerializer.Deserialize(data);

                            sw.Restart();

                            PredictionsResponse response = _predictionsService.Request(thread, request);

                            sw.Stop();

                            mean = (mean * (preds - 1) + sw.ElapsedMilliseconds) / preds;
                            ++preds;
                            Console.WriteLine("Prediction time : {0}ms (mean : {1}ms)", sw.ElapsedMilliseconds, mean);

                            _log.Info("{0} predictions found for client #{1} (asked for '{2}')", response.Predictions.Count, thread, request.Text);

                            string json = _responseSerializer.Serialize(response);
                            _streamWriter.WriteLine(json);
                            _streamWriter.Flush();
                            _requestsByClient[thread] = 0;
                        }
                    });
                }
            }

            _requestsByClient.Remove(thread);
            client.Close();
        }

        private void WaitForClients()
        {
            _log.Info("Waiting for clients...");
            while (_running)
            {
                TcpClient client = _server.AcceptTcpClient();
                Thread thread = new Thread(HandleClient);
                thread.Start(client);

                _log.Info("Client #{0} has just connected.", thread.ManagedThreadId);
            }
        }

        public void Start()
        {
            _log.Info("Starting...");
            _running = true;
            _server.Start();
            WaitForClients();
        }

        public void Stop()
        {
            _log.Info("Stopping...");
            _running = false;
            _server.Stop();
        }
    }
}
