using System.Globalization;
using System.Text;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms
{
    /// <summary>
    /// Hashes a word as "consonants,vowels": its letters without accents, split in two groups, a
    /// doubled letter counted once. Words that sound alike often share a hash ("pome" and "pomme"
    /// both give "pm,oe").
    /// </summary>
    public static class SplitterHashing
    {
        private const string VOWELS = "aeiouy";

        public static string Hash(string word, LanguagesEnum language)
        {
            string text = word.ToLowerInvariant();
            if (language == LanguagesEnum.Deutsch)
            {
                text = text.Replace("ß", "ss");
            }

            StringBuilder consonants = new StringBuilder();
            StringBuilder vowels = new StringBuilder();

            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                // The h is silent in French, Italian and Spanish.
                if (!char.IsLetter(c) || (c == 'h' && language != LanguagesEnum.English && language != LanguagesEnum.Deutsch))
                {
                    continue;
                }

                StringBuilder group = VOWELS.IndexOf(c) >= 0 ? vowels : consonants;
                if (group.Length == 0 || group[group.Length - 1] != c)
                {
                    group.Append(c);
                }
            }

            return consonants + "," + vowels;
        }

        /// <summary>
        /// The consonants and the vowels of a hash; nothing when the word has no hash yet.
        /// </summary>
        public static string[] Split(string hash)
        {
            return string.IsNullOrEmpty(hash) ? new string[0] : hash.Split(',');
        }
    }
}
