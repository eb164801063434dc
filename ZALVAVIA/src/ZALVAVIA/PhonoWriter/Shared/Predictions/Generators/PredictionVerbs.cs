/*
 * Finds the dictionary word whose text equals the input exactly and returns the second words of
 * the relationships starting with it, keeping the numberOfPredictions highest by relationship
 * Balancing. An input that is not in the dictionary gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Generators
{
    internal class PredictionVerbs : PredictionsGenerator
    {
        public PredictionVerbs()
        {
            Name = "Verbs";
        }

        public override List<PredictionValue> Work(string input, int numberOfPredictions, Database.Models.Dictionary dictionary, ParallelOptions parallelOptions)
        {
            var predictions = new List<PredictionValue>();

            if (parallelOptions.CancellationToken.IsCancellationRequested)
                return predictions;

            var word = dictionary.Words.Find(w => w.Text == input);
            if (word == null)
                return predictions;

            var relationships = App.Current.DatabaseController.RelationshipsController.ResearchByFirstWord(word).OrderByDescending(o => o.Balancing).Take(numberOfPredictions).ToList();
            foreach (var relationship in relationships)
            {
                var secondWord = relationship.GetSecondWord();
                // Results carry the RELATIONSHIP type and the second word's own Balancing as their
                // value.
                var prediction = new PredictionValue { Prediction = secondWord.Text, Value = secondWord.Balancing, Type = PredictionTypes.RELATIONSHIP};
                predictions.Add(prediction);
            }

            return predictions;
        }
    }
}
