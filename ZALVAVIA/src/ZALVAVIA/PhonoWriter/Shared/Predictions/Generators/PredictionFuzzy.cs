/*
 * Produces up to numberOfPredictions spelling-tolerant suggestions from a dictionary by comparing
 * the input with each word's stored hash. The input is first hashed by SplitterHashing into a
 * consonant part and a vowel part separated by a comma. Two-character inputs skip the hash
 * comparison and use plain edit distance against two-letter words. Longer inputs are scored by
 * parallel workers, each on its own slice of the word list, and the scores go into one shared
 * ConcurrentDictionary. That dictionary is then sorted with the lowest score first and reduced to
 * distinct texts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms;
using ZALVAVIA.PhonoWriter.Shared.Utils;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Generators
{
    internal class PredictionFuzzy : PredictionsGenerator
    {
        public PredictionFuzzy()
        {
            Name = "Fuzzy";
        }

        public override List<PredictionValue> Work(string input, int numberOfPredictions, Database.Models.Dictionary dictionary, ParallelOptions parallelOptions)
        {
            var predictions = new List<PredictionValue>();
            if (parallelOptions.CancellationToken.IsCancellationRequested)
                return predictions;

            // The dictionary's Number is cast straight to the language enum, so it must hold a
            // LanguagesEnum value.
            var hash = SplitterHashing.Hash(input, (Enumerations.LanguagesEnum)dictionary.Number);
            // A bare comma means both hash parts are empty, so there is nothing to compare.
            if (hash == ",")
                return predictions;

            // The first part is used as the consonant key and the second as the vowel key.
            var hashArray = hash.Split(',');
            var hashConsonants = hashArray[0];
            var hashVowels = hashArray[1];

            var words = dictionary.Words;
            // Half the processors, with at least one worker; with 8 cores and 1000 words this
            // gives 4 workers of 250 words each.
            var threads = Math.Max(1, Environment.ProcessorCount / 2);
            var range = words.Count / threads;
            var wordsByValue = new ConcurrentDictionary<Word, int>();

            // Two-letter words within Levenshtein distance 1 of the input are kept, with the
            // highest Balancing first, and Value carries that Balancing.
            if (input.Length == 2)
            {
                var exactConsonantMatches = words.Where(w => w.Text.Length == 2)
                                                 .Where(f => DistanceUtil.LevenshteinDistance(f.Text, input) < 2)
                                                 .OrderByDescending(o => o.Balancing)
                                                 .Take(numberOfPredictions)
                                                 .ToList();
                foreach (var exactConsonantMatch in exactConsonantMatches)
                {
                    var prediction = new PredictionValue { Prediction = exactConsonantMatch.Text, Value = exactConsonantMatch.Balancing, Type = PredictionTypes.FUZZY};
                    predictions.Add(prediction);
                }

                return predictions;
            }

            Parallel.For(0, threads, id =>
            {
                var startIndex = range * id;
                // The last worker runs to the end of the list to take the remainder of the
                // division; with 1002 words and a range of 250, worker 3 covers indices 750 to
                // 1001.
                var end = id == threads - 1 ? words.Count : Math.Min(range * (id + 1), words.Count);

                for (int i = startIndex; i < end; i++)
                {
                    if (parallelOptions.CancellationToken.IsCancellationRequested)
                        return;

                    if (words[i].Text.Length < 3)
                        continue;

                    if (words[i].Hash == hash)
                    {
                        // A negative Balancing makes exact hash matches sort ahead of the
                        // distance-based scores, with more balanced words first; TryAdd keeps the
                        // first score stored for a Word.
                        wordsByValue.TryAdd(words[i], -words[i].Balancing);
                        continue;
                    }

                    // Stored hashes that do not split into at least two parts cannot be compared
                    // and are skipped.
                    var array = SplitterHashing.Split(words[i].Hash);
                    if (array.Length < 2)
                        continue;

                    var wordConsonants = array[0];
                    var wordVowels = array[1];
                    if (parallelOptions.CancellationToken.IsCancellationRequested)
                        return;

                    // Only the dictionary text is lowercased here; the input is compared as given.
                    var currentDistance = DistanceUtil.DamerauLevenshteinDistance(input, words[i].Text.ToLowerInvariant());
                    
                    var distanceHashConsonants = DistanceUtil.DamerauLevenshteinDistance(hashConsonants, wordConsonants);
                    var distanceHashVowels = DistanceUtil.DamerauLevenshteinDistance(hashVowels, wordVowels);
                    var distanceHash = distanceHashConsonants + distanceHashVowels;

                    // The consonant distance may be at most 3 and the vowel distance at most 2; a
                    // text distance of 2, consonant distance of 1 and vowel distance of 0 score 3.
                    if (distanceHashConsonants < 4 && distanceHashVowels < 3)
                    {
                        wordsByValue.TryAdd(words[i], currentDistance + distanceHash);
                    }

                }
            });

            // Twice the requested count is taken so that entries dropped as duplicate texts can
            // still leave a full result.
            foreach (var word in wordsByValue.OrderBy(o => o.Value).ThenBy(b => b.Value < 0).Take(numberOfPredictions * 2))
            {
                // Distinct Word entries can share a text, and only the first one in score order is
                // kept.
                if (predictions.Count(f => f.Prediction == word.Key.Text) == 0)
                {
                    // Here Value is the score, where lower is better, and not the Balancing used
                    // in the two-letter branch.
                    var prediction = new PredictionValue { Prediction = word.Key.Text, Value = word.Value, Type = PredictionTypes.FUZZY };
                    predictions.Add(prediction);
                    if (predictions.Count == numberOfPredictions)
                        break;
                }
            }

            return predictions;
        }
    }
}
