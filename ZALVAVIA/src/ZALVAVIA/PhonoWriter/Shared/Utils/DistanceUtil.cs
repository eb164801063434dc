using System;

namespace ZALVAVIA.PhonoWriter.Shared.Utils
{
    public static class DistanceUtil
    {
        /// <summary>
        /// The least number of insertions, deletions and substitutions that turn one text into the
        /// other.
        /// </summary>
        public static int LevenshteinDistance(string source, string target)
        {
            return Distance(source, target, false);
        }

        /// <summary>
        /// Levenshtein distance where swapping two adjacent letters counts as one edit
        /// (optimal string alignment).
        /// </summary>
        public static int DamerauLevenshteinDistance(string source, string target)
        {
            return Distance(source, target, true);
        }

        private static int Distance(string source, string target, bool transpositions)
        {
            int[,] d = new int[source.Length + 1, target.Length + 1];

            for (int i = 0; i <= source.Length; i++)
            {
                d[i, 0] = i;
            }

            for (int j = 0; j <= target.Length; j++)
            {
                d[0, j] = j;
            }

            for (int i = 1; i <= source.Length; i++)
            {
                for (int j = 1; j <= target.Length; j++)
                {
                    int cost = source[i - 1] == target[j - 1] ? 0 : 1;
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);

                    if (transpositions && i > 1 && j > 1 && source[i - 1] == target[j - 2] && source[i - 2] == target[j - 1])
                    {
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
                    }
                }
            }

            return d[source.Length, target.Length];
        }
    }
}
