using ZALVAVIA.PhonoWriter.Shared.Services;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Providers
{
    /// <summary>
    /// Asks this computer's PredictionsService, as one client.
    /// </summary>
    public class LocalProvider : PredictionsProvider
    {
        /// <summary>
        /// Every local request uses this one client id, so each newer request cancels the older one
        /// in PredictionsService.
        /// </summary>
        private const int CLIENT = 0;

        private PredictionsService _service;

        public LocalProvider(PredictionsService service)
        {
            _service = service;
        }

        public override PredictionsResponse Request(PredictionsRequest request)
        {
            return _service.Request(CLIENT, request);
        }
    }
}
