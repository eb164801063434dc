using System.Xml.Serialization;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The Mac app's settings, read from config.xml as the shared ones (same root element; its
    /// own XML type name, which the shared one already takes).
    /// </summary>
    [XmlRoot("Configuration")]
    [XmlType("MacConfiguration")]
    public class Configuration : ZALVAVIA.PhonoWriter.Shared.Configuration
    {
    }
}
