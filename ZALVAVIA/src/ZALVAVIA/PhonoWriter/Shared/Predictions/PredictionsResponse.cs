using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    [DataContract]
    public class PredictionsResponse
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public List<string> Predictions { get; set; }

        /// <summary>
        /// Starts empty, so a cancelled, failed or unconnected request still answers with a list.
        /// </summary>
        public PredictionsResponse()
        {
            Predictions = new List<string>();
        }
    }
}
