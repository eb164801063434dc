using Xunit;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms;
using ZALVAVIA.PhonoWriter.Shared.Utils;

namespace ZALVAVIA.Tests
{
    public class AlgorithmsTests
    {
        /// <summary>
        /// "homme" loses its h in French while "house" keeps it in English, so the letters dropped
        /// depend on the language. A word with no letters still gives the comma between two empty
        /// parts.
        /// </summary>
        [Theory]
        [InlineData("Pomme", LanguagesEnum.Francais, "pm,oe")]
        [InlineData("pomé", LanguagesEnum.Francais, "pm,oe")]
        [InlineData("homme", LanguagesEnum.Francais, "m,oe")]
        [InlineData("house", LanguagesEnum.English, "hs,oue")]
        [InlineData("Straße", LanguagesEnum.Deutsch, "strs,ae")]
        [InlineData("12-3", LanguagesEnum.Francais, ",")]
        public void SplitterHashingKeepsConsonantsThenVowelsWithoutAccentsNorDoubledLetters(string word, LanguagesEnum language, string hash)
        {
            Assert.Equal(hash, SplitterHashing.Hash(word, language));
        }

        [Fact]
        public void SplitOfAWordWithoutHashGivesNothing()
        {
            Assert.Equal(new[] { "pm", "oe" }, SplitterHashing.Split("pm,oe"));
            Assert.Empty(SplitterHashing.Split(null));
        }

        [Fact]
        public void DistancesCountEditsAndDamerauLevenshteinCountsAnAdjacentSwapAsOne()
        {
            // "miason" is "maison" with a and i swapped. Levenshtein counts that as two
            // substitutions, Damerau-Levenshtein as one transposition. From an empty string, each
            // of the four letters is an insertion.
            Assert.Equal(3, DistanceUtil.LevenshteinDistance("kitten", "sitting"));
            Assert.Equal(2, DistanceUtil.LevenshteinDistance("maison", "miason"));
            Assert.Equal(1, DistanceUtil.DamerauLevenshteinDistance("maison", "miason"));
            Assert.Equal(4, DistanceUtil.DamerauLevenshteinDistance("", "chat"));
        }
    }
}
