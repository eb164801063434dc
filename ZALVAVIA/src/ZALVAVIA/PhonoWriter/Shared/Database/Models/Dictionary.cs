using System.Collections.Generic;
using System.Linq;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Models
{
    /// <summary>
    /// The words of one language, held in memory; every change is stored at once.
    /// </summary>
    public class Dictionary
    {
        public int Number { get; private set; }
        public string Label { get; private set; }
        public List<Word> Words { get; private set; }
        public HashSet<string> WordsAsString { get; private set; }

        public Dictionary(int number, string label, List<Word> words)
        {
            Number = number;
            Label = label;
            Words = words;
            // WordsAsString mirrors Words by text for fast lookups. Create and Delete change both
            // together, and texts that occur twice collapse to one entry.
            WordsAsString = new HashSet<string>(words.Select(w => w.Text));
        }

        /// <summary>
        /// Stores the word and returns it, or returns the stored word of the same text.
        /// </summary>
        public Word Create(Word word)
        {
            // Linear search on exact, case-sensitive text, so "Chat" and "chat" are different
            // words.
            Word existing = Words.Find(w => w.Text == word.Text);
            if (existing != null)
            {
                return existing;
            }

            // Number is cast to LanguagesEnum, so the dictionary number is also the hashing
            // language. The hash is set before the insert so that it is stored with the word.
            word.Hash = SplitterHashing.Hash(word.Text, (LanguagesEnum)Number);
            // The database write comes before the lists change; if it throws, the in-memory state
            // is left as it was.
            word.Id = App.Current.DatabaseController.WordsController.Create(word);

            Words.Add(word);
            WordsAsString.Add(word.Text);

            return word;
        }

        public void Update(Word word)
        {
            // The hash is recomputed because Text may have changed since the word was created.
            word.Hash = SplitterHashing.Hash(word.Text, (LanguagesEnum)Number);
            App.Current.DatabaseController.WordsController.Update(word);
        }

        public void Delete(Word word)
        {
            // Words.Remove uses reference equality, since Word does not override Equals, so the
            // instance passed must be the one held in Words.
            App.Current.DatabaseController.WordsController.Delete(word);

            Words.Remove(word);
            WordsAsString.Remove(word.Text);
        }
    }
}
