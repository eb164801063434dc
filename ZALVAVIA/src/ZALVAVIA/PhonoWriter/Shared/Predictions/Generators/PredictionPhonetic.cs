/*
 * Gets suggestions from the current speech engine's recognition of the input, in the dictionary's
 * language and with the configured voice. The candidates are filtered in place: a candidate is
 * dropped if it fails the shape checks or if any of its words is missing from the dictionary. The
 * candidates with the highest values that remain are returned in ascending order of value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALVAVIA.PhonoWriter.Shared.Managers;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Generators
{
    internal class PredictionPhonetic : PredictionsGenerator, IDisposable
    {
        private SpeechEnginesManager _enginesManager;
        /// <summary>
        /// Matches runs of word characters and is used to cut each recognised text into words.
        /// </summary>
        private System.Text.RegularExpressions.Regex _regex;

        public PredictionPhonetic(SpeechEnginesManager enginesManager)
        {
            Name = "Phonetic";
            _enginesManager = enginesManager;
            _regex = new System.Text.RegularExpressions.Regex(@"(\w+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled);
        }

        public override List<PredictionValue> Work(string input, int numberOfPredictions, Database.Models.Dictionary dictionary, ParallelOptions parallelOptions)
        {
            var predictions = new List<PredictionValue>();
            if (parallelOptions.CancellationToken.IsCancellationRequested)
                return predictions;

            // Distinct removes equal recognition entries before filtering, so the same result is
            // not checked twice.
            var results = _enginesManager.CurrentEngine.Recognize(input, Utils.LanguageUtil.ConvertLanguageToString(dictionary.Number, false), App.Current.Configuration.VoiceName).Distinct().ToList();
            for (var i = 0; i < results.Count; i++)
            {
                if (parallelOptions.CancellationToken.IsCancellationRequested)
                    return predictions;

                var item = results[i].text;
                // Drops short results, those with a period, typographic apostrophe or leading
                // hyphen, and, except for German, capitalised results when the input starts
                // lowercase.
                if (item.Length < 2 || item.Contains(".") || item.Contains("’") || item.Substring(0, 1) == "-" || (dictionary.Number != (int)Enumerations.LanguagesEnum.Deutsch && char.IsLower(input[0]) && char.IsUpper(item[0])))
                {
                    try
                    {
                        results.RemoveAt(i);
                    }
                    catch
                    {
                        results.Remove(results[i]);
                    }
                    // After a removal the next entry moves into index i, so the index is stepped
                    // back to check it on the next pass.
                    i--;
                    continue;
                }
                var text = _regex.Matches(item);
                // A single word missing from WordsAsString removes the whole candidate, and the
                // break stops checking its remaining words.
                for (var j = 0; j < text.Count; j++)
                {
                    var value = text[j].Value;
                    if (!dictionary.WordsAsString.Contains(value))
                    {
                        if (parallelOptions.CancellationToken.IsCancellationRequested)
                            return predictions;

                        try
                        {
                            results.RemoveAt(i);
                        }
                        catch
                        {
                            results.Remove(results[i]);
                        }
                        i--;
                        break;
                    }
                }
            }

            // With values 5, 9 and 7 and two predictions, 9 and 7 are kept and then reversed to 7,
            // 9.
            results = results.OrderByDescending(k => k.value).Take(numberOfPredictions).Reverse().ToList();
            foreach (var item in results)
            {
                // A space before a hyphen is removed, so "well -known" becomes "well-known".
                var prediction = new PredictionValue { Prediction = item.text.Replace(@" -", @"-"), Value = item.value, Type = PredictionTypes.PHONETIC };
                predictions.Add(prediction);
            }

            return predictions;
        }

        /// <summary>
        /// Nothing is held that needs releasing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
