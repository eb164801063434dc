/*
 * Static entry points that turn a word into phonetic keys, each forwarding to one hashing routine;
 * Current gives the same result as Splitter, which returns SplitterHashing's language-dependent
 * hash.
 */
using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms.SoundEx;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms
{
    internal class Algorithms
    {
        public static string Current(string word, LanguagesEnum language)
        {
            return Splitter(word, language);
        }

        public static List<string> DoubleMetaphone(string word)
        {
            var dm = new DoubleMetaphone(word);
            // The list always holds two entries, with the primary key first and the alternate key
            // second.
            return new List<string>() { dm.PrimaryKey, dm.AlternateKey };
        }

        public static string SoundEx(string word)
        {
            return FastSoundEx.SoundEx2(word);
        }

        public static string Splitter(string word, LanguagesEnum language)
        {
            return SplitterHashing.Hash(word, language);
        }
    }
}
