/*
 * Mac subclass of the shared default process type that adds nothing; its constructor only calls
 * the base constructor.
 */
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;

namespace ZALVAVIA.PhonoWriter.Mac
{
    public class Default : ZALVAVIA.PhonoWriter.Shared.Services.SpyService.Processes.Default
    {
        public Default() : base()
        {
        }
    }
}
