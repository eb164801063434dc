using System;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The settings window: it shows the configuration and saves it when it closes.
    /// </summary>
    [Register("ConfigurationWindowController")]
    public class ConfigurationWindowController : NSWindowController, IWindow
    {
        #region Properties
        public ConfigurationViewController View => ContentViewController as ConfigurationViewController;
        #endregion

        #region Constructors
        public ConfigurationWindowController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        public void Hide()
        {
            Window.OrderOut(this);
        }

        public void Show()
        {
            View.Load();
            ShowWindow(this);
        }

        public void ShowDialog()
        {
            View.Load();
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }
        #endregion

        #region Overrides
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            // Saving raises ConfigurationChanged, so the program applies the settings at once.
            Window.WillClose += (sender, e) =>
            {
                View.Save();
                NSApplication.SharedApplication.StopModal();
            };
        }
        #endregion
    }
}
