namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Providers
{
    /// <summary>
    /// A source of predictions, on this computer or on a prediction server.
    /// </summary>
    public abstract class PredictionsProvider
    {
        public abstract PredictionsResponse Request(PredictionsRequest request);
    }
}
