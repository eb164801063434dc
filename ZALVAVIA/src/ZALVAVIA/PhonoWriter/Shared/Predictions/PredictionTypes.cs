/*
 * The four prediction kinds: classic, phonetic, fuzzy and relationship.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Predictions
{
    public enum PredictionTypes
    {
        CLASSIC,
        PHONETIC,
        FUZZY,
        RELATIONSHIP
    }
}
