/*
 * Suggests words that follow the input. It finds the dictionary word whose text equals the input
 * exactly and asks the relationships controller for relationships starting with that word. The
 * highest-balanced relationships are kept, and their second words are returned. An input with no
 * exact match gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Generators
{
    internal class PredictionRelationship : PredictionsGenerator
    {
        public PredictionRelationship()
        {
            Name = "Relationship";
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
                // Value carries the second word's Balancing, not the relationship Balancing used
                // for ordering.
                var prediction = new PredictionValue { Prediction = secondWord.Text, Value = secondWord.Balancing, Type = PredictionTypes.RELATIONSHIP};
                predictions.Add(prediction);
            }

            return predictions;
        }
    }
}
