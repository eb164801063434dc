using System.IO;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Services;

namespace ZALVAVIA.Tests
{
    public class ConfigurationTests
    {
        private static string NewFile()
        {
            // Each test gets a random folder of its own, so a file saved by one test is not read
            // by another.
            return Path.Combine(TestApp.Root, "configurations", Path.GetRandomFileName(), "config.xml");
        }

        [Fact]
        public void SavedSettingsAreReadBackAndSavingRaisesConfigurationChanged()
        {
            string file = NewFile();
            Configuration configuration = Configuration.Open<Configuration>(file);
            // A file that does not exist yet opens with the defaults: dictionary 1, editor shown.
            Assert.Equal(1, configuration.Dictionary);
            Assert.True(configuration.ShowEditor);

            bool changed = false;
            configuration.ConfigurationChanged += (sender, e) => changed = true;
            configuration.Dictionary = 2;
            configuration.Reading = true;
            configuration.PredictionsFont = "Courier";
            configuration.Save();

            Configuration read = Configuration.Open<Configuration>(file);
            Assert.True(changed);
            Assert.Equal(2, read.Dictionary);
            Assert.True(read.Reading);
            Assert.Equal("Courier", read.PredictionsFont);
        }

        [Fact]
        public void VerifyKeepsEachValueInItsRange()
        {
            // Verify moves each value to the nearest end of its range: 9 becomes 5, 0 becomes 1, 3
            // becomes 1.0, -2 becomes 0 and 500 becomes 72.
            Configuration configuration = new Configuration { Dictionary = 9, Language = 0, VoiceVolume = 3, ClassicPredictionsNumber = -2, PredictionsFontSize = 500 };

            configuration.Verify();

            Assert.Equal(5, configuration.Dictionary);
            Assert.Equal(1, configuration.Language);
            Assert.Equal(1.0f, configuration.VoiceVolume);
            Assert.Equal(0, configuration.ClassicPredictionsNumber);
            Assert.Equal(72, configuration.PredictionsFontSize);
        }

        [Fact]
        public void MigrateRewritesAnOlderJsonConfigurationAsXml()
        {
            string file = NewFile();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // This is an older file: text comes before the JSON object, and there is no XML
            // header.
            File.WriteAllText(file, "2.1{\"Dictionary\":2,\"Reading\":true}");
            // The shared app is started before Migrate runs; the value read is discarded.
            _ = TestApp.Started;

            new UpdateService(file).Migrate();

            Configuration read = Configuration.Open<Configuration>(file);
            Assert.StartsWith("<?xml", File.ReadAllText(file));
            Assert.Equal(2, read.Dictionary);
            Assert.True(read.Reading);
            // UseArrowKeys is absent from the JSON, so this true comes from the default.
            Assert.True(read.UseArrowKeys);
        }
    }
}
