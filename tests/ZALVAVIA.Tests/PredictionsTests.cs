using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Generators;
using ZALVAVIA.PhonoWriter.SpeechEngines;

namespace ZALVAVIA.Tests
{
    public class PredictionsTests
    {
        private static readonly ParallelOptions _options = new ParallelOptions();

        private static Dictionary French => TestApp.Started.DictionariesManager.GetDictionary(LanguagesEnum.Francais);

        [Fact]
        public void ClassicGivesTheWordsBeginningWithTheInputWhateverItsCaseHighestBalancingFirst()
        {
            List<PredictionValue> predictions = new PredictionClassic().Work("MA", 4, French, _options);

            Assert.Equal(4, predictions.Count);
            Assert.All(predictions, (p) => Assert.StartsWith("ma", p.Prediction));
            Assert.Equal(predictions.OrderByDescending((p) => p.Value).Select((p) => p.Prediction), predictions.Select((p) => p.Prediction));
        }

        [Fact]
        public void FuzzyFindsCloseSpellingsAndTwoLetterWordsWithinOneEdit()
        {
            Assert.Contains("maison", new PredictionFuzzy().Work("maizon", 3, French, _options).Select((p) => p.Prediction));
            Assert.Contains("pomme", new PredictionFuzzy().Work("pome", 3, French, _options).Select((p) => p.Prediction));

            List<string> twoLetters = new PredictionFuzzy().Work("ke", 3, French, _options).Select((p) => p.Prediction).ToList();
            Assert.Equal(new[] { "le", "de", "ce" }, twoLetters);
        }

        [Fact]
        public void RelationshipGivesTheNextWordsOfTheStrongestPairsFirst()
        {
            List<string> next = new PredictionRelationship().Work("je", 3, French, _options).Select((p) => p.Prediction).ToList();

            Assert.Equal(new[] { "suis", "vais", "mange" }, next);
            Assert.Empty(new PredictionRelationship().Work("inconnu", 3, French, _options));
        }

        [Fact]
        public void ServiceMergesClassicThenNextWordsThatBeginWithTheText()
        {
            PredictionsRequest request = new PredictionsRequest { PreviousWord = "je", Text = "ve", Language = 1, Classic = 2, Relationship = 5 };

            List<string> predictions = TestApp.Started.PredictionsService.Request(41, request).Predictions;

            Assert.Equal(new PredictionClassic().Work("ve", 2, French, _options).Select((p) => p.Prediction).Append("veux"), predictions);
        }

        [Fact]
        public void NewerRequestOfTheSameClientCancelsTheOlderOne()
        {
            TestApp app = TestApp.Started;
            BlockingEngine engine = new BlockingEngine();
            app.SpeechEnginesManager.Engines = new List<SpeechEngine> { engine };
            app.SpeechEnginesManager.CurrentEngine = engine;
            try
            {
                Task<PredictionsResponse> older = Task.Run(() => app.PredictionsService.Request(42, new PredictionsRequest { Text = "maison", Language = 1, Classic = 3, Phonetic = 2 }));
                Assert.True(engine.Entered.Wait(5000));

                PredictionsResponse newer = app.PredictionsService.Request(42, new PredictionsRequest { Text = "mai", Language = 1, Classic = 3 });
                engine.Release.Set();

                Assert.NotEmpty(newer.Predictions);
                Assert.Empty(older.Result.Predictions);
            }
            finally
            {
                engine.Release.Set();
                app.SpeechEnginesManager.Engines = new List<SpeechEngine>();
            }
        }

        [Fact]
        public void EditorGetsVerbCouplesAfterAPronounAndCapitalsWithoutAPreviousWord()
        {
            TestApp app = TestApp.Started;
            lock (app)
            {
                app.Editor.PreviousWord = "je";
                app.Editor.Type("man");
                Assert.Equal(new[] { "mange" }, app.Predictions.Next());

                app.Editor.PreviousWord = string.Empty;
                app.Editor.Type("mai");
                List<string> capitals = app.Predictions.Next();
                Assert.Contains("Maison", capitals);
                Assert.All(capitals, (p) => Assert.True(char.IsUpper(p[0])));
            }
        }

        private class BlockingEngine : SpeechEngine
        {
            public ManualResetEventSlim Entered { get; } = new ManualResetEventSlim();
            public ManualResetEventSlim Release { get; } = new ManualResetEventSlim();

            public BlockingEngine()
            {
                AvailableVoices = new List<string> { "Test" };
            }

            public override List<Result> Recognize(string text, string lang, string voice)
            {
                Entered.Set();
                Release.Wait(5000);
                return new List<Result> { new Result { text = text, value = 1 } };
            }

            public override void Dispose() { }
            public override void Speak(string text, string lang, float volume, float speed) { }
            public override void SetVoiceToUse(string voiceName) { }
        }
    }
}
