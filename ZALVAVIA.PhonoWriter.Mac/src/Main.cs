using AppKit;

namespace ZALVAVIA.PhonoWriter.Mac
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            // Init must run before Main starts the event loop.
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
