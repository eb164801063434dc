using System;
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
        /// <summary>
        /// Default options: no cancellation and no parallelism limit.
        /// </summary>
        private static readonly ParallelOptions _options = new ParallelOptions();

        /// <summary>
        /// The first use of Started starts the shared app, so every test here shares its
        /// dictionaries.
        /// </summary>
        private static Dictionary French => TestApp.Started.DictionariesManager.GetDictionary(LanguagesEnum.Francais);

        [Fact]
        public void ClassicGivesTheWordsBeginningWithTheInputWhateverItsCaseHighestBalancingFirst()
        {
            // Upper-case input is expected to match lower-case words.
            List<PredictionValue> predictions = new PredictionClassic().Work("MA", 4, French, _options);

            Assert.Equal(4, predictions.Count);
            Assert.All(predictions, (p) => Assert.StartsWith("ma", p.Prediction));
            // The order must equal a descending sort by value. OrderByDescending is stable, so
            // equal values keep their order.
            Assert.Equal(predictions.OrderByDescending((p) => p.Value).Select((p) => p.Prediction), predictions.Select((p) => p.Prediction));
        }

        [Fact]
        public void FuzzyFindsCloseSpellingsAndTwoLetterWordsWithinOneEdit()
        {
            Assert.Contains("maison", new PredictionFuzzy().Work("maizon", 3, French, _options).Select((p) => p.Prediction));
            Assert.Contains("pomme", new PredictionFuzzy().Work("pome", 3, French, _options).Select((p) => p.Prediction));

            List<string> twoLetters = new PredictionFuzzy().Work("ke", 3, French, _options).Select((p) => p.Prediction).ToList();
            // Each of these is one substitution away from "ke", and the order is part of the
            // expectation.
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
            // Two classic predictions, then the next words of "je" that begin with "ve". Of up to
            // five next words, only "veux" is expected.
            PredictionsRequest request = new PredictionsRequest { PreviousWord = "je", Text = "ve", Language = 1, Classic = 2, Relationship = 5 };

            List<string> predictions = TestApp.Started.PredictionsService.Request(41, request).Predictions;

            Assert.Equal(new PredictionClassic().Work("ve", 2, French, _options).Select((p) => p.Prediction).Append("veux"), predictions);
        }

        [Fact]
        public async Task NewerRequestOfTheSameClientCancelsTheOlderOne()
        {
            TestApp app = TestApp.Started;
            ManualResetEventSlim entered = new ManualResetEventSlim();
            ManualResetEventSlim release = new ManualResetEventSlim();
            // The engine signals that the older request is inside it, then blocks until released.
            // The 5 s cap ends the block if the test fails first.
            HandIn(new TestEngine((text) =>
            {
                entered.Set();
                release.Wait(5000);
                return new List<Result> { new Result { text = text, value = 1 } };
            }));
            try
            {
                Task<PredictionsResponse> older = Task.Run(() => app.PredictionsService.Request(42, new PredictionsRequest { Text = "maison", Language = 1, Classic = 3, Phonetic = 2 }));
                // The newer request must start only once the older one is in the engine, or there
                // is nothing to cancel.
                Assert.True(entered.Wait(5000));

                // Same client 42 as the older request, so it cancels that one.
                PredictionsResponse newer = app.PredictionsService.Request(42, new PredictionsRequest { Text = "mai", Language = 1, Classic = 3 });
                release.Set();

                Assert.NotEmpty(newer.Predictions);
                // The cancelled request is answered with an empty list, not an exception.
                Assert.Empty((await older).Predictions);
            }
            finally
            {
                // Released again in case an assertion failed before the first release, so the
                // engine thread does not stay blocked.
                release.Set();
                // Leaves no engine, so the blocking engine cannot reach later tests.
                HandIn(null);
            }
        }

        [Fact]
        public void PhoneticKeepsWhatTheEngineHeardInTheDictionaryWithoutShortDottedHyphenedOrCapitalisedResults()
        {
            HandIn(new TestEngine((text) => new List<Result>
            {
                new Result { text = "maison", value = 0.9f }, new Result { text = "m", value = 1 }, new Result { text = "mai.son", value = 1 },
                new Result { text = "-maison", value = 1 }, new Result { text = "Maison", value = 1 }, new Result { text = "l’eau", value = 1 },
                new Result { text = "la zorglub", value = 0.8f }, new Result { text = "la maison", value = 0.5f }, new Result { text = "chat", value = 0.7f }
            }));
            try
            {
                List<PredictionValue> predictions = new PredictionPhonetic(TestApp.Started.SpeechEnginesManager).Work("maizon", 2, French, _options);

                // Only results that are whole dictionary words and pass the filters remain. The
                // limit of 2 keeps two of them.
                Assert.Equal(new[] { "chat", "maison" }, predictions.Select((p) => p.Prediction));
                Assert.All(predictions, (p) => Assert.Equal(PredictionTypes.PHONETIC, p.Type));
            }
            finally
            {
                HandIn(null);
            }
        }

        [Fact]
        public void EditorGetsTheLastTypedTextsVerbCouplesAfterAPronounAndCapitalsWithoutAPreviousWord()
        {
            TestApp app = TestApp.Started;
            // Guards the shared editor's state only against code that locks the same object.
            lock (app)
            {
                app.Editor.PreviousWord = "je";
                app.Editor.Type("m");
                app.Editor.Type("ma");
                app.Editor.Type("man");
                // With the previous word "je", only the conjugated form is expected.
                Assert.Equal(new[] { "mange" }, app.Predictions.Next());

                // With no previous word, every prediction is expected to start with a capital.
                app.Editor.PreviousWord = string.Empty;
                app.Editor.Type("mai");
                List<string> capitals = app.Predictions.Next();
                Assert.Contains("Maison", capitals);
                Assert.All(capitals, (p) => Assert.True(char.IsUpper(p[0])));

                // A held F1 repeats its key down; the prediction is applied once, at the key up.
                int applied = app.Editor.Applied.Count;
                // 122 is F1 in TestApp's key map.
                app.Editor.Press(122);
                app.Editor.Press(122);
                app.Editor.Release(122);
                Assert.Equal(new[] { capitals[0] }, app.Editor.Applied.Skip(applied));
            }
        }

        /// <summary>
        /// Hands the engine to the application's engines manager, or takes the engines back.
        /// </summary>
        private static void HandIn(SpeechEngine engine)
        {
            // An empty list rather than null when no engine is given.
            TestApp.Started.SpeechEnginesManager.Engines = engine == null ? new List<SpeechEngine>() : new List<SpeechEngine> { engine };
            TestApp.Started.SpeechEnginesManager.CurrentEngine = engine;
        }

        private class TestEngine : SpeechEngine
        {
            private readonly Func<string, List<Result>> _recognize;

            public TestEngine(Func<string, List<Result>> recognize)
            {
                _recognize = recognize;
                AvailableVoices = new List<string> { "Test" };
            }

            public override List<Result> Recognize(string text, string lang, string voice) => _recognize(text);
            public override void Dispose() { }
            public override void Speak(string text, string lang, float volume, float speed) { }
            public override void SetVoiceToUse(string voiceName) { }
        }
    }
}
