/*
 * Drives license activation. It holds the License, exposes its text fields as string properties,
 * and passes the entered values to the License's demo, manual or online activation. Setting
 * License fills the setup-code field. After a manual or online attempt, CheckResults closes the
 * window and stops the modal loop on success; on failure it shows an alert for one failure reason.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Mac;
using System;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("LicenseViewController")]
    public partial class LicenseViewController : NSViewController
    {
        #region Properties
        /// <summary>
        /// Written only through License, so the setup-code field stays in step with it.
        /// </summary>
        private License _license;
        public License License
        {
            get
            {
                return _license;
            }

            set
            {
                _license = value;
                SetLicense(_license);
            }
        }

        public string FirstName
        {
            get => FirstNameTextField.StringValue;
            set => FirstNameTextField.StringValue = value;
        }
        public string LastName
        {
            get => LastNameTextField.StringValue;
            set => LastNameTextField.StringValue = value;
        }
        public string LicenseCode
        {
            get => LicenseCodeTextField.StringValue;
            set => LicenseCodeTextField.StringValue = value;
        }
        public string SetupCode
        {
            get => SetupCodeTextField.StringValue;
            set => SetupCodeTextField.StringValue = value;
        }
        public string ActivationKey
        {
            get => ActivationKeyTextField.StringValue;
            set => ActivationKeyTextField.StringValue = value;
        }
        #endregion

        #region Events
        public event EventHandler DidConfirm;
        #endregion

        #region Constructors
        public LicenseViewController (IntPtr handle) : base (handle)
        {
        }
        #endregion

        #region Private Methods

        public void CheckResults(PhonoWriter.Shared.Enumerations.LicenseResults results)
        {

            // A zero result has no failure flag set and counts as success; the loop below then
            // finds no flag and shows nothing.
            if(results == 0)
            {
                View.Window.Close();
                NSApplication.SharedApplication.StopModal();
            }

            // Enum.GetValues returns the values in ascending order, and the break stops at the
            // first set flag. With several failure flags, only the lowest-valued one gets an
            // alert; for example, flags 2 and 4 give the alert for 2.
            foreach (PhonoWriter.Shared.Enumerations.LicenseResults reason in Enum.GetValues(typeof(PhonoWriter.Shared.Enumerations.LicenseResults)))
            {
                if (results.HasFlag(reason) && reason != 0)
                {

                    // The alert body is looked up as "License" plus the flag's name, so each flag
                    // name needs a matching localized entry.
                    NSAlert alert = new NSAlert() { InformativeText = NSBundle.MainBundle.LocalizedString("License" + Enum.GetName(typeof(PhonoWriter.Shared.Enumerations.LicenseResults), reason), ""), MessageText = NSBundle.MainBundle.LocalizedString("LicenseActivationFailed", ""), AlertStyle = NSAlertStyle.Warning };
                    alert.RunSheetModal(View.Window);
                    break;
                }
            }
        }
        private void SetLicense(License license)
        {
            // Only the setup code is filled in; the other fields keep whatever the user typed.
            SetupCode = license.SetupCode.ToString();
        }
        #endregion

        #region Overrides
        #endregion

        #region Events
        partial void DemoButton_Clicked(NSButton sender)
        {
            License.ActivateDemo();
            // Closes without checking any result; the window controller's WillClose handler ends
            // the modal loop.
            View.Window.Close();
        }

        partial void ManualButton_Clicked(NSObject sender)
        {
            // A key that does not parse as a long leaves activationKey at 0, and activation is
            // still attempted with 0.
            long.TryParse(ActivationKey, out long activationKey);
            PhonoWriter.Shared.Enumerations.LicenseResults results = License.ActivateManual(FirstName, LastName, LicenseCode, activationKey);
            CheckResults(results);
        }

        partial void OnlineButton_Clicked(NSButton sender)
        {
            PhonoWriter.Shared.Enumerations.LicenseResults results = License.ActivateOnline(FirstName, LastName, LicenseCode);
            CheckResults(results);
        }
        #endregion
    }
}
