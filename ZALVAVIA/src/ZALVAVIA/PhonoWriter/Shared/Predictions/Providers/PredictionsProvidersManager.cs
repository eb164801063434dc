using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Providers
{
    /// <summary>
    /// Asks every provider off the interface's thread and raises PredictionsFound with their
    /// predictions. Requests reach the providers one at a time, in the order they were made; one
    /// that a newer request superseded meanwhile is skipped.
    /// </summary>
    public class PredictionsProvidersManager
    {
        private Services.Log.Log _log;
        private Dictionary<string, PredictionsProvider> _providers = new Dictionary<string, PredictionsProvider>();
        private Task _queue = Task.CompletedTask;
        private int _lastRequest;

        public event EventHandler<PredictionsFoundArgs> PredictionsFound;

        public PredictionsProvidersManager()
        {
            _log = new Services.Log.Log(App.Current.LogService, GetType().Name);
        }

        public void AddProvider(string name, PredictionsProvider provider)
        {
            _providers[name] = provider;
        }

        /// <summary>
        /// The last argument is how many next words after the previous word are asked for.
        /// </summary>
        public void Request(string previousWord, string input, LanguagesEnum language, int classic, int fuzzy, int phonetic, int relationship)
        {
            int id = Interlocked.Increment(ref _lastRequest);
            PredictionsRequest request = new PredictionsRequest
            {
                PreviousWord = previousWord,
                Text = input,
                Language = (int)language,
                Classic = classic,
                Fuzzy = fuzzy,
                Phonetic = phonetic,
                Relationship = relationship
            };

            lock (_providers)
            {
                _queue = _queue.ContinueWith((previous) =>
                {
                    if (id != _lastRequest)
                    {
                        return;
                    }

                    try
                    {
                        List<string> predictions = new List<string>();
                        foreach (PredictionsProvider provider in _providers.Values)
                        {
                            predictions.AddRange(provider.Request(request).Predictions);
                        }

                        if (id == _lastRequest)
                        {
                            PredictionsFound?.Invoke(this, new PredictionsFoundArgs(input, predictions));
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Error("Request '{0}' failed : {1}", input, e);
                    }
                }, TaskScheduler.Default);
            }
        }
    }
}
