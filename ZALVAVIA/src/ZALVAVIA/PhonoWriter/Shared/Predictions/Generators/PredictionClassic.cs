using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Generators
{
    internal class PredictionClassic : PredictionsGenerator
    {
        public PredictionClassic()
        {
            Name = "Classic";
        }

        /// <summary>
        /// The words that begin with the input, whatever its case, highest balancing first.
        /// </summary>
        public override List<PredictionValue> Work(string input, int numberOfPredictions, Database.Models.Dictionary dictionary, ParallelOptions parallelOptions)
        {
            // Cancellation is checked only here, so a query that has started runs to the end.
            if (parallelOptions.CancellationToken.IsCancellationRequested)
                return new List<PredictionValue>();

            // An empty input matches every word. The sort is stable, so words with equal balancing
            // keep their dictionary order.
            return dictionary.Words.Where(w => w.Text.StartsWith(input, StringComparison.InvariantCultureIgnoreCase))
                                   .OrderByDescending(o => o.Balancing)
                                   .Take(numberOfPredictions)
                                   .Select(w => new PredictionValue { Prediction = w.Text, Value = w.Balancing, Type = PredictionTypes.CLASSIC })
                                   .ToList();
        }
    }
}
