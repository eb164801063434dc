using System;
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    /// <summary>
    /// Carries the predictions of one request to PredictionsFound, together with the text they
    /// answer.
    /// </summary>
    public class PredictionsFoundArgs : EventArgs
    {
        public string Input { get; private set; }
        public List<string> Predictions { get; private set; }

        /// <summary>
        /// Input is the text the predictions answer. The list is kept as given, not copied.
        /// </summary>
        public PredictionsFoundArgs(string input, List<string> predictions)
        {
            Input = input;
            Predictions = predictions;
        }
    }
}
