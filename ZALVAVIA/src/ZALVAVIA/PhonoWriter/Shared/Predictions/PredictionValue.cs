namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    public class PredictionValue
    {
        public string Prediction { get; set; }
        /// <summary>
        /// The score the generator ranked the prediction by.
        /// </summary>
        public float Value { get; set; }
        public PredictionTypes Type { get; set; }
    }
}
