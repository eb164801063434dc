using Xunit;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.Tests
{
    public class LearningTests
    {
        [Fact]
        public void ApplyingAPredictionRaisesItsBalancingAndStoresThenStrengthensThePair()
        {
            TestApp app = TestApp.Started;
            // The editor and Apply are state of the one shared app. The lock keeps tests that also
            // lock it from interleaving here.
            lock (app)
            {
                Dictionary french = app.DictionariesManager.Dictionaries[0];
                Word chat = french.Words.Find((w) => w.Text == "chat");
                Word la = french.Words.Find((w) => w.Text == "la");
                int balancing = chat.Balancing;

                // With "la" as the previous word, the first Apply stores the (la, chat) pair and
                // the second strengthens it to 2. Each Apply also raises chat's balancing by one,
                // in memory and in the database.
                app.Editor.PreviousWord = "la";
                app.Apply("chat");
                app.Apply("chat");

                Assert.Equal(balancing + 2, chat.Balancing);
                Assert.Equal(balancing + 2, app.DatabaseController.WordsController.ResearchById(chat.Id).Balancing);
                Relationship pair = app.DatabaseController.RelationshipsController.ResearchByFirstWord(la).Find((r) => r.SecondWord == chat.Id);
                Assert.Equal(2, pair.Balancing);
                Assert.Equal("chat", app.Editor.Applied[app.Editor.Applied.Count - 1]);
            }
        }

        [Fact]
        public void NoPairIsStoredWithAWordTheDictionaryLacks()
        {
            TestApp app = TestApp.Started;
            Dictionary french = app.DictionariesManager.Dictionaries[0];
            Word maison = french.Words.Find((w) => w.Text == "maison");

            // "introuvable" is not in the dictionary, so no pair is stored and the word is not
            // added.
            app.PredictionsService.UpdateRelationship(french, "maison", "introuvable");

            Assert.Empty(app.DatabaseController.RelationshipsController.ResearchByFirstWord(maison));
            Assert.DoesNotContain("introuvable", french.WordsAsString);
        }
    }
}
