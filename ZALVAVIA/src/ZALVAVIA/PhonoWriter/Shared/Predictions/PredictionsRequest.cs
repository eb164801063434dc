using System.Runtime.Serialization;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    /// <summary>
    /// What a client asks for: how many predictions of each kind for the text being typed, and
    /// how many next words after the previous word.
    /// </summary>
    [DataContract]
    public class PredictionsRequest
    {
        [DataMember]
        public string PreviousWord { get; set; }

        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Numbered as LanguagesEnum.
        /// </summary>
        [DataMember]
        public int Language { get; set; }

        [DataMember]
        public int Classic { get; set; }

        [DataMember]
        public int Fuzzy { get; set; }

        [DataMember]
        public int Phonetic { get; set; }

        [DataMember]
        public int Relationship { get; set; }
    }
}
