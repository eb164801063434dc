using System.Text;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms.SoundEx
{
    public static class FastSoundEx
    {
        //                                     ABCDEFGHIJKLMNOPQRSTUVWXYZ
        private const string CODES = "01230120022455012623010202";

        /// <summary>
        /// American Soundex: the first letter, then the digits of the next consonant sounds, "R163"
        /// for "Robert"; H and W don't part two equal digits, vowels do.
        /// </summary>
        public static string SoundEx2(string word)
        {
            StringBuilder result = new StringBuilder(4);
            char last = '\0';

            foreach (char letter in word.ToUpperInvariant())
            {
                if (letter < 'A' || letter > 'Z')
                {
                    continue;
                }

                char code = CODES[letter - 'A'];
                if (result.Length == 0)
                {
                    result.Append(letter);
                }
                else if (code != '0' && code != last)
                {
                    result.Append(code);
                }

                if (letter != 'H' && letter != 'W')
                {
                    last = code;
                }

                if (result.Length == 4)
                {
                    break;
                }
            }

            return result.Length == 0 ? string.Empty : result.ToString().PadRight(4, '0');
        }
    }
}
