/*
 * Runs a TCP prediction server in which Start blocks while accepting clients, and each client is
 * served on its own thread that reads JSON request lines and answers with one JSON response line
 * from PredictionsService. For each client, _requestsByClient counts the requests not yet
 * answered, keyed by the handling thread's ID, so after an optional delay only the newest request
 * is computed and older ones are dropped. When too many requests are outstanding, further lines
 * are read and ignored. Stop ends the accept loop from another thread by stopping the listener.
 */
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Services.Log;
using System;
using System.Collections.Concurrent;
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
        /// <summary>
        /// Maps each client thread ID to the number of its newest request since the last answer; 0
        /// means nothing is pending.
        /// </summary>
        private ConcurrentDictionary<int, int> _requestsByClient;

        /// <summary>
        /// Lines that arrive while the count is above this are read but neither counted nor
        /// answered.
        /// </summary>
        public int MaxIncompleteRequests;
        /// <summary>
        /// Delay in milliseconds before a request checks whether it is still the newest; values
        /// under 20 mean no delay.
        /// </summary>
        public int MinTimeBetweenRequests;
        /// <summary>
        /// Running mean of prediction times in milliseconds, where preds is the index of the next
        /// sample starting at 1; both change only under _meanLock.
        /// </summary>
        private long mean;
        private long preds = 1;
        private readonly object _meanLock = new object();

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
            _requestsByClient = new ConcurrentDictionary<int, int>();
        }

        private void HandleClient(object obj)
        {
            // The thread ID names the client in the logs and is its key in _requestsByClient, the
            // same ID that WaitForClients logs on connection.
            int thread = Thread.CurrentThread.ManagedThreadId;
            TcpClient client = (TcpClient)obj;
            StreamWriter streamWriter = new StreamWriter(client.GetStream(), Encoding.UTF8);
            StreamReader streamReader = new StreamReader(client.GetStream(), Encoding.UTF8);
            Task pending = Task.CompletedTask;

            _requestsByClient.TryAdd(thread, 0);

            while (client.GetStream().CanRead)
            {
                string data;
                try
                {
                    data = streamReader.ReadLine();
                }
                catch (IOException e)
                {
                    _log.Warn("Client #{0} was lost : {1}", thread, e.Message);
                    break;
                }
                // A null line means the client closed its side.
                if (data == null) break;
                
                if(_requestsByClient[thread] <= MaxIncompleteRequests)
                {
                    // The captured number marks this request. With a 50 ms delay, three quick
                    // lines get 1, 2 and 3; the first two wake to find 3 and do nothing, and only
                    // the third is answered.
                    int task = ++_requestsByClient[thread];
                    _log.Info("Client #{0} sent : '{1}' ({2}/{3})", thread, data, task, _requestsByClient[thread]);

                    pending = Task.Run(() => 
                    {
                        if (MinTimeBetweenRequests >= 20) Thread.Sleep(MinTimeBetweenRequests);
                        // A request overtaken by a newer one from the same client while it waited
                        // is skipped and gets no answer.
                        if(task == _requestsByClient[thread])
                        {
                            // A request that fails is answered with no predictions, so the client
                            // doesn't wait for ever.
                            PredictionsResponse response = new PredictionsResponse();
                            try
                            {
                                PredictionsRequest request = (PredictionsRequest)_requestSerializer.Deserialize(data);

                                Stopwatch sw = Stopwatch.StartNew();

                                response = _predictionsService.Request(thread, request);

                                sw.Stop();

                                lock (_meanLock)
                                {
                                    // Integer running mean: a first time of 30 gives (0 × 0 + 30)
                                    // / 1 = 30, then a time of 10 gives (30 × 1 + 10) / 2 = 20.
                                    mean = (mean * (preds - 1) + sw.ElapsedMilliseconds) / preds;
                                    ++preds;
                                    Console.WriteLine("Prediction time : {0}ms (mean : {1}ms)", sw.ElapsedMilliseconds, mean);
                                }

                                _log.Info("{0} predictions found for client #{1} (asked for '{2}')", response.Predictions.Count, thread, request.Text);
                            }
                            catch (Exception e)
                            {
                                _log.Error("Request '{0}' of client #{1} failed : {2}", data, thread, e.Message);
                            }

                            string json = _responseSerializer.Serialize(response);
                            streamWriter.WriteLine(json);
                            streamWriter.Flush();
                            // Unless a newer request came meanwhile, which is then still answered.
                            _requestsByClient.TryUpdate(thread, 0, task);
                        }
                    });
                }
            }

            // The last request is still answered when the client has only stopped sending; a
            // failed answer doesn't end this thread.
            Task.WhenAny(pending).Wait();

            // Removing the entry lets a later thread that reuses this ID start from a fresh count.
            _requestsByClient.TryRemove(thread, out _);
            client.Close();
        }

        private void WaitForClients()
        {
            _log.Info("Waiting for clients...");
            while (_running)
            {
                TcpClient client;
                try
                {
                    // Blocks until a client connects; Stop makes it throw a SocketException, which
                    // ends the loop only when _running is already false.
                    client = _server.AcceptTcpClient();
                }
                catch (SocketException) when (!_running)
                {
                    // Stop ended the wait.
                    break;
                }
                // Threads created this way are foreground threads, so they keep the process alive
                // until their clients disconnect.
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
            // Blocks the caller until Stop is called from another thread.
            WaitForClients();
        }

        public void Stop()
        {
            _log.Info("Stopping...");
            // Cleared before the listener stops so that the exception filter in WaitForClients
            // sees the stop.
            _running = false;
            _server.Stop();
        }
    }
}
