using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Services;

namespace ZALVAVIA.Tests
{
    public class UpdateTests
    {
        private static string StandInFeed()
        {
            DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder; if no ancestor holds stubs/update, Parent
            // becomes null and this throws.
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs", "update")))
            {
                folder = folder.Parent;
            }

            // The trailing slash makes "version" resolve inside the folder: ".../stubs/update/"
            // plus "version" gives ".../stubs/update/version", while without it the last segment
            // would be replaced.
            return new Uri(Path.Combine(folder.FullName, "stubs", "update") + "/").AbsoluteUri;
        }

        [Fact]
        public async Task CheckReadsTheFeedVersionAndTellsWhetherItIsNewerOrThatTheFeedCantBeReached()
        {
            TestApp app = TestApp.Started;
            Configuration configuration = (Configuration)app.Configuration;
            string feed = configuration.UpdateFeed;
            // The started app is shared, so the original feed is restored even when an assertion
            // fails.
            try
            {
                configuration.UpdateFeed = StandInFeed();
                Assert.True(await app.UpdateService.CheckForNewerVersion());
                Assert.Equal(File.ReadAllText(new Uri(new Uri(StandInFeed()), "version").LocalPath).Trim(), app.UpdateService.OnlineVersion);

                string older = Path.Combine(TestApp.Root, "older-feed");
                Directory.CreateDirectory(older);
                File.WriteAllText(Path.Combine(older, "version"), "0.9.5\n");
                configuration.UpdateFeed = new Uri(older + "/").AbsoluteUri;
                Assert.False(await app.UpdateService.CheckForNewerVersion());

                // This folder is never created, so the feed is unreachable.
                configuration.UpdateFeed = new Uri(Path.Combine(TestApp.Root, "no-feed") + "/").AbsoluteUri;
                await Assert.ThrowsAsync<NoConnectionAvailableException>(() => app.UpdateService.CheckForNewerVersion());
            }
            finally
            {
                configuration.UpdateFeed = feed;
            }
        }

        [Fact]
        public void DatabaseMigrationAddsTheHashColumnAndHashesEveryWordReportingProgress()
        {
            TestApp app = TestApp.Started;
            string file = Path.Combine(TestApp.Root, "old.db");
            DatabaseService database = new DatabaseService(file);
            // The old schema has no hash column, so the migration must add it.
            database.Execute("CREATE TABLE words (id INTEGER PRIMARY KEY, dictionary INTEGER, text TEXT)");
            database.Execute("INSERT INTO words (dictionary, text) VALUES (1, 'pomme'), (2, 'house')");
            UpdateService service = new UpdateService(app.Constants.CONFIGURATION_FILE);
            List<double> progress = new List<double>();
            service.DatabaseMigrationProgressChanged += (progression, message) => progress.Add(progression);

            service.MigrateDatabase(database, app.Constants.IMAGES_CUSTOM_PATH);

            Assert.Equal(new[] { "pm,oe", "hs,oue" }, database.Query("SELECT hash FROM words ORDER BY id", (r) => r.GetString(0)));
            // With two words progress moves in steps of 50, and 100 is reported twice.
            Assert.Equal(new double[] { 0, 50, 100, 100 }, progress);
            database.CloseConnection();
        }
    }
}
