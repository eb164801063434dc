/*
 * Runs the license window modally and forwards the license and name fields to its
 * LicenseViewController. On load it gives the application's License to the view, which fills the
 * setup code. It stops the modal loop whenever the window closes, so ShowDialog returns on every
 * close, including the view's success and demo paths.
 */
using AppKit;
using System;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Windows;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("LicenseWindowController")]
    public partial class LicenseWindowController : NSWindowController, IWindow
    {
        #region Properties
        private LicenseViewController View
        {
            get => ContentViewController as LicenseViewController;
        }
        /// <summary>
        /// Casts the application delegate to AppDelegate and its App to this Mac App; either cast
        /// gives null on a mismatch.
        /// </summary>
        public App PhonoWriter => (NSApplication.SharedApplication.Delegate as AppDelegate).App as App;

        #region Existing Methods
        /// <summary>
        /// These properties store nothing and only forward to the content view controller's fields.
        /// </summary>
        public License License
        {
            get => View.License;
            set => View.License = value;
        }
        public string FirstName
        {
            get => View.FirstName;
            set => View.FirstName = value;
        }
        public string LastName
        {
            get => View.LastName;
            set => View.LastName = value;
        }
        public string SetupCode
        {
            get => View.SetupCode;
            set => View.SetupCode = value;
        }
        public string LicenseCode
        {
            get => View.LicenseCode;
            set => View.LicenseCode = value;
        }
        #endregion
        #endregion

        #region Constructors
        public LicenseWindowController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        public void Hide()
        {
            Window.OrderOut(this);
        }
        /// <summary>
        /// Shows the window without a modal loop; ShowDialog is the blocking variant.
        /// </summary>
        public void Show()
        {
            ShowWindow(this);
        }
        public void ShowDialog()
        {
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }
        #endregion

        #region Private Methods
        #endregion

        #region Overrides
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            // Setting License on the view also fills its setup-code field.
            View.License = PhonoWriter.License;
            View.DidConfirm += (sender, e) => {

            };

            // Stopping the modal loop on close lets RunModalForWindow in ShowDialog return.
            Window.WillClose += (sender, e) =>
            {
                NSApplication.SharedApplication.StopModal();
            };
        }
        #endregion
    }
}
