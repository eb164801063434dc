using ZALVAVIA.PhonoWriter.Client.Sources.Services.SpyService.Processes;

namespace ZALVAVIA.PhonoWriter.Shared.Services.SpyService.Processes
{
    /// <summary>
    /// The process of every application that no other process names: like Dummy, it adds
    /// nothing to what the spy service reads.
    /// </summary>
    public class Default : Dummy
    {
    }
}
