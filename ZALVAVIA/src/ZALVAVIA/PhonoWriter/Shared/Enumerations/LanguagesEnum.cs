namespace ZALVAVIA.PhonoWriter.Shared.Enumerations
{
    /// <summary>
    /// 1 = FR
    /// 2 = EN
    /// 3 = DEU
    /// 4 = ITA
    /// 5 = ESP
    /// </summary>
    public enum LanguagesEnum
    {
        /// <summary>
        /// Numbering starts at 1; DictionariesManager.GetDictionary subtracts 1 to index its list.
        /// </summary>
        Francais = 1,
        English = 2,
        Deutsch = 3,
        Italiano = 4,
        Spanish = 5
    }
}
