/*
 * Talks to a prediction server over TCP by sending each PredictionsRequest as one JSON line and
 * reading each PredictionsResponse as one JSON line. The connection opens on a background task, so
 * Connected stays false for a while after construction, and requests made in that time get an
 * empty response. Request waits for the answer on the caller's thread, while AsyncRequest only
 * sends and lets a single background reader deliver every answer through PredictionsFound.
 */
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Services
{
    public class ClientService
    {
        /// <summary>
        /// Public delegate field raised on the reading task's thread with each response that
        /// AsyncRequest receives, or at once with an empty response when not connected.
        /// </summary>
        public EventHandler<PredictionsResponse> PredictionsFound;

        private bool _connected;
        private TcpClient _client;
        private StreamReader _streamReader;
        private StreamWriter _streamWriter;
        private Serializer _requestSerializer;
        private Serializer _responseSerializer;
        private Task _reading;

        public bool Connected { get { return _connected; } }

        public ClientService(string host, int port)
        {
            Initialize(host, port);
        }

        private void Initialize(string host, int port)
        {
            // Runs in the background so the constructor returns at once; an exception from Connect
            // stays inside the task and leaves _connected false.
            Task.Run(() => 
            {
                _client = new TcpClient();
                _client.Connect(host, port);
                _connected = _client.Connected;
                _streamReader = new StreamReader(_client.GetStream(), Encoding.UTF8);
                _streamWriter = new StreamWriter(_client.GetStream(), Encoding.UTF8);

                _requestSerializer = new Serializer(typeof(PredictionsRequest));
                _responseSerializer = new Serializer(typeof(PredictionsResponse));
            });
        }

        public void AsyncRequest(PredictionsRequest request)
        {
            if (!_connected)
            {
                PredictionsFound?.Invoke(this, new PredictionsResponse());
                return;
            }

            SerializeAndSend(request);
            
            // The server answers only the latest of close requests, so one task reads all the
            // answers, each as it comes, until the server closes the connection.
            lock (_streamReader)
            {
                // The check is done under the lock so that concurrent calls start only one reader.
                if (_reading == null)
                {
                    _reading = Task.Run(() => 
                    {
                        string json;
                        while ((json = _streamReader.ReadLine()) != null)
                        {
                            PredictionsFound?.Invoke(this, (PredictionsResponse)_responseSerializer.Deserialize(json));
                        }
                    });
                }
            }
        }

        public PredictionsResponse Request(PredictionsRequest request)
        {
            // The next line is read as the answer, so it matches this request only while no
            // reading task from AsyncRequest is taking lines from the same stream.
            if (!_connected) return new PredictionsResponse();

            SerializeAndSend(request);

            return WaitAndDeserialize();
        }

        private void SerializeAndSend(PredictionsRequest request)
        {
            string json = _requestSerializer.Serialize(request);

            _streamWriter.WriteLine(json);
            // Flush sends the line at once, since the server reads line by line.
            _streamWriter.Flush();
        }

        private PredictionsResponse WaitAndDeserialize()
        {
            string json = _streamReader.ReadLine();

            return (PredictionsResponse)_responseSerializer.Deserialize(json);
        }
    }
}
