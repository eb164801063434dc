using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    /// <summary>
    /// One way of finding predictions; Work stops early when the request is cancelled.
    /// </summary>
    public abstract class PredictionsGenerator
    {
        public string Name { get; protected set; }

        public abstract List<PredictionValue> Work(string input, int numberOfPredictions, Database.Models.Dictionary dictionary, ParallelOptions parallelOptions);
    }
}
