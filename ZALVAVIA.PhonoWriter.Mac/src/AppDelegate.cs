using AppKit;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// Starts the program and ends it; the main menu's items send their actions here.
    /// </summary>
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        public App App { get; private set; }

        public override void DidFinishLaunching(NSNotification notification)
        {
            // The menu actions below call App without a null check, so they rely on it being set
            // here first.
            App = new App();
            App.Run();

            // Run has made the update service when it first waits.
            App.UpdateService.PackageDownloaded += (sender, path) => NSWorkspace.SharedWorkspace.OpenFile(path);
        }

        public override void WillTerminate(NSNotification notification)
        {
            // The null check covers termination before DidFinishLaunching has made App.
            App?.Exit();
        }

        [Action("showAbout:")]
        void ShowAbout(NSObject sender)
        {
            App.ShowAbout();
        }

        [Action("showConfiguration:")]
        void ShowConfiguration(NSObject sender)
        {
            App.ShowConfiguration();
        }

        [Action("showWordsManagement:")]
        void ShowWordsManagement(NSObject sender)
        {
            App.ShowWordsManagement();
        }

        [Action("showTextLearning:")]
        void ShowTextLearning(NSObject sender)
        {
            App.ShowTextLearning();
        }

        [Action("checkForUpdates:")]
        void CheckForUpdates(NSObject sender)
        {
            // The call isn't awaited, so the menu action returns without waiting for the check to
            // finish.
            App.CheckForUpdateAsync(true);
        }
    }
}
