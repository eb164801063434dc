using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using ZALVAVIA.PhonoWriter.Shared.Managers;
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Generators;

namespace ZALVAVIA.PhonoWriter.Shared.Services
{
    /// <summary>
    /// Computes the predictions of a request with every generator it asks for, in parallel; a
    /// client's newer request cancels its older one.
    /// </summary>
    public class PredictionsService
    {
        private Log.Log _log;
        private SpeechEnginesManager _speechEnginesManager;
        private Dictionary<int, CancellationTokenSource> _requests = new Dictionary<int, CancellationTokenSource>();

        private PredictionClassic _classic = new PredictionClassic();
        private PredictionFuzzy _fuzzy = new PredictionFuzzy();
        private PredictionPhonetic _phonetic;
        private PredictionRelationship _relationship = new PredictionRelationship();

        public PredictionsService()
        {
            _log = new Log.Log(App.Current.LogService, GetType().Name);
            _speechEnginesManager = App.Current.SpeechEnginesManager;
            _phonetic = new PredictionPhonetic(_speechEnginesManager);
        }

        /// <summary>
        /// Classic, fuzzy and phonetic predictions of the text, then the next words after the
        /// previous word that begin with it; nothing when a newer request of the client came.
        /// </summary>
        public PredictionsResponse Request(int client, PredictionsRequest request)
        {
            // Registered before the work starts, so the client's next request can cancel this one
            // while it runs.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            lock (_requests)
            {
                if (_requests.TryGetValue(client, out CancellationTokenSource older))
                {
                    // The older request sees its token cancelled and answers with no predictions.
                    older.Cancel();
                }
                _requests[client] = cancellation;
            }

            ParallelOptions options = new ParallelOptions { CancellationToken = cancellation.Token };
            Dictionary dictionary = App.Current.DictionariesManager.GetDictionary(request.Language);
            // A null text counts as empty, which drops every text-based generator below.
            string text = request.Text ?? string.Empty;

            // Phonetic predictions need a speech engine. Without one their count is zero, and that
            // job is dropped.
            List<Tuple<PredictionsGenerator, string, int>> jobs = new List<Tuple<PredictionsGenerator, string, int>>
            {
                Tuple.Create((PredictionsGenerator)_classic, text, request.Classic),
                Tuple.Create((PredictionsGenerator)_fuzzy, text, request.Fuzzy),
                Tuple.Create((PredictionsGenerator)_phonetic, text, _speechEnginesManager != null && _speechEnginesManager.HasEngines ? request.Phonetic : 0),
                Tuple.Create((PredictionsGenerator)_relationship, request.PreviousWord, request.Relationship)
            };
            // A generator is skipped when asked for none or given no text. For relationships, the
            // text is the previous word.
            jobs.RemoveAll((j) => j.Item3 <= 0 || string.IsNullOrEmpty(j.Item2));

            // Each job writes only its own slot, so the array needs no lock.
            List<PredictionValue>[] results = new List<PredictionValue>[jobs.Count];
            Parallel.For(0, jobs.Count, (i) =>
            {
                results[i] = jobs[i].Item1.Work(jobs[i].Item2, jobs[i].Item3, dictionary, options);
            });

            // The entry is removed only if it is still this request's source. A newer request's
            // entry must stay so that it can be cancelled in turn.
            lock (_requests)
            {
                if (_requests.TryGetValue(client, out CancellationTokenSource current) && current == cancellation)
                {
                    _requests.Remove(client);
                }
            }

            PredictionsResponse response = new PredictionsResponse { Text = text };
            // A cancelled request answers with its text but no predictions.
            if (cancellation.IsCancellationRequested)
            {
                _log.Debug("Request '{0}' of client #{1} cancelled", text, client);
                return response;
            }

            for (int i = 0; i < jobs.Count; i++)
            {
                IEnumerable<PredictionValue> predictions = results[i];
                // Next words are kept only when they begin with the typed text, ignoring case.
                // After "the", typing "ca" keeps "cat" but not "dog".
                if (jobs[i].Item1 == _relationship)
                {
                    predictions = predictions.Where((p) => p.Prediction.StartsWith(text, StringComparison.InvariantCultureIgnoreCase));
                }
                // Predictions keep the order of the jobs: classic, fuzzy, phonetic, then
                // relationship.
                response.Predictions.AddRange(predictions.Select((p) => p.Prediction));
            }

            return response;
        }

        /// <summary>
        /// Stores that the second word followed the first, or strengthens the stored pair; nothing
        /// is stored unless the dictionary holds both words.
        /// </summary>
        public void UpdateRelationship(Dictionary dictionary, string firstWord, string secondWord)
        {
            // Words match by exact, case-sensitive text.
            Word first = dictionary.Words.Find((w) => w.Text == firstWord);
            Word second = dictionary.Words.Find((w) => w.Text == secondWord);

            if (first == null || second == null)
            {
                _log.Debug("No pair stored for '{0}' '{1}': a word is not in the dictionary", firstWord, secondWord);
                return;
            }

            App.Current.DatabaseController.RelationshipsController.Strengthen(first, second);
        }
    }
}
