using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms;

namespace ZALVAVIA.PhonoWriter.Shared.Services
{
    public delegate void DatabaseMigrationProgressChangedHandler(double progression, string message);

    /// <summary>
    /// Brings the configuration and the user database of an older version to the current form,
    /// and fetches newer versions from the update feed (Configuration.UpdateFeed): a "version"
    /// file holding the newest version, and its package.
    /// </summary>
    public class UpdateService
    {
        public const string PACKAGE = "PhonoWriter.pkg";

        private Log.Log _log;
        private string _configurationFile;

        public event DatabaseMigrationProgressChangedHandler DatabaseMigrationProgressChanged;

        /// <summary>
        /// Raised with the path of a downloaded package, for the platform to open it.
        /// </summary>
        public event EventHandler<string> PackageDownloaded;

        public string OnlineVersion { get; private set; }

        private Uri Feed
        {
            get { return new Uri(((Configuration)App.Current.Configuration).UpdateFeed); }
        }

        public UpdateService(string configurationFile)
        {
            _log = new Log.Log(App.Current.LogService, GetType().Name);
            _configurationFile = configurationFile;
        }

        /// <summary>
        /// Older versions wrote the configuration as JSON after their version number; it is
        /// written again as XML, its missing settings taking their defaults.
        /// </summary>
        public void Migrate()
        {
            if (!File.Exists(_configurationFile))
            {
                return;
            }

            string text = File.ReadAllText(_configurationFile);
            int bracket = text.IndexOf('{');
            if (text.TrimStart().StartsWith("<") || bracket < 0)
            {
                return;
            }

            _log.Info("Migrating configuration {0}", _configurationFile);
            Configuration configuration = JsonSerializer.Deserialize<Configuration>(text.Substring(bracket), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            configuration.SaveAs(_configurationFile);
        }

        /// <summary>
        /// Adds what an older database lacks, then computes the hash of every word that has none.
        /// </summary>
        public void MigrateDatabase(DatabaseService database, string imagesCustomPath)
        {
            OnProgress(0, "Checking the database");

            if (!database.Query("PRAGMA table_info(words)", (r) => r.GetString(1)).Contains("hash"))
            {
                database.Execute("ALTER TABLE words ADD COLUMN hash TEXT");
            }

            var words = database.Query("SELECT id, dictionary, text FROM words WHERE hash IS NULL OR hash = ''",
                (r) => (Id: r.GetInt32(0), Dictionary: r.GetInt32(1), Text: r.GetString(2)));
            int percent = 0;

            database.InTransaction(() =>
            {
                for (int i = 0; i < words.Count; i++)
                {
                    database.Execute("UPDATE words SET hash = @p0 WHERE id = @p1", SplitterHashing.Hash(words[i].Text, (LanguagesEnum)words[i].Dictionary), words[i].Id);

                    if ((i + 1) * 100 / words.Count > percent)
                    {
                        percent = (i + 1) * 100 / words.Count;
                        OnProgress(percent, "Hashing the words");
                    }
                }
            });

            OnProgress(100, "Database up to date");
        }

        /// <summary>
        /// Reads the newest version from the feed into OnlineVersion and tells whether it is newer
        /// than this one.
        /// </summary>
        public async Task<bool> CheckForNewerVersion()
        {
            string version;
            try
            {
                using (WebResponse response = await WebRequest.Create(new Uri(Feed, "version")).GetResponseAsync())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    version = await reader.ReadToEndAsync();
                }
            }
            catch (Exception e) when (e is WebException || e is IOException)
            {
                throw new NoConnectionAvailableException("The update feed can't be reached", e);
            }

            OnlineVersion = version.Trim();
            _log.Info("Online version : {0}", OnlineVersion);

            return new Version(OnlineVersion) > new Version(App.Current.Version);
        }

        /// <summary>
        /// Fetches the package into the user's Downloads folder, then has it opened.
        /// </summary>
        public void Download()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            string path = Path.Combine(folder, PACKAGE);

            Directory.CreateDirectory(folder);
            using (WebResponse response = WebRequest.Create(new Uri(Feed, PACKAGE)).GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (FileStream file = File.Create(path))
            {
                stream.CopyTo(file);
            }

            _log.Info("Package downloaded to {0}", path);
            PackageDownloaded?.Invoke(this, path);
        }

        private void OnProgress(double progression, string message)
        {
            DatabaseMigrationProgressChanged?.Invoke(progression, message);
        }
    }
}
