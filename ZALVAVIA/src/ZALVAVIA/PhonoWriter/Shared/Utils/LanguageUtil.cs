namespace ZALVAVIA.PhonoWriter.Shared.Utils
{
    public static class LanguageUtil
    {
        private static readonly string[] _codes = { "fr", "en", "de", "it", "es" };
        private static readonly string[] _cultures = { "fr-FR", "en-US", "de-DE", "it-IT", "es-ES" };

        /// <summary>
        /// The language numbered as LanguagesEnum: its culture ("fr-FR") for speech, else its code
        /// ("fr").
        /// </summary>
        public static string ConvertLanguageToString(int language, bool speech)
        {
            return speech ? _cultures[language - 1] : _codes[language - 1];
        }
    }
}
