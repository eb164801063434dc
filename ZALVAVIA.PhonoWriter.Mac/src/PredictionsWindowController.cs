/*
 * Hosts the predictions list in a floating window and mirrors four on/off settings kept in the
 * shared Configuration onto toolbar icons and the content view. Each boolean property stores its
 * setting, then its On...Changed handler swaps the toolbar image and, for definitions and
 * pictures, sets the matching view flag. WindowDidLoad pushes the saved settings through those
 * setters, does so again on every ConfigurationChanged, and relays the view's selection events
 * outward. Toolbar actions flip a property, so a click, a settings change and startup all follow
 * one path. Font, selection and list calls are handed straight to PredictionsViewController.
 */
using AppKit;
using Foundation;
using System;
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// Registered under this name so the window's interface file can bind to this controller, which
    /// the runtime builds through the IntPtr constructor.
    /// </summary>
    [Register("PredictionsWindowController")]
    public class PredictionsWindowController : NSWindowController, ZALVAVIA.PhonoWriter.Shared.IPredictionsWindow, ZALVAVIA.PhonoWriter.Shared.Windows.IWindow
    {
        /// <summary>
        /// Raised from handlers added in WindowDidLoad, passing the view's sender and string on
        /// unchanged.
        /// </summary>
        public event EventHandler<string> PredictionSelected;
        public event EventHandler<string> SelectionDidChange;

        public App PhonoWriter
        {
            get
            {
                // Looked up on every access through the application delegate, so the cast throws
                // if that delegate is not an AppDelegate.
                return ((AppDelegate)NSApplication.SharedApplication.Delegate).App;
            }
        }

        private Configuration Configuration
        {
            // An as-cast, so this is null when the app's configuration is not the Mac
            // Configuration type, and every setting property below would then throw.
            get { return PhonoWriter.Configuration as Configuration; }
        }

        public new PredictionsViewController View
        {
            // Null until a PredictionsViewController is the content controller; every font,
            // selection and list member here goes through it.
            get { return ContentViewController as PredictionsViewController; }
        }

        public string DefinitionsFont
        {
            get { return View.DefinitionsFont.FontName; }
            // Rebuilds the font at the current size, so only the face name changes.
            set { View.DefinitionsFont = NSFont.FromFontName(value, DefinitionsFontSize); }
        }

        public int DefinitionsFontSize
        {
            // The cast drops any fraction, so a 12.5-point font reads as 12.
            get { return (int)View.DefinitionsFont.PointSize; }
            // Keeps the current face name: setting 18 builds that same face at 18 points.
            set { View.DefinitionsFont = NSFont.FromFontName(DefinitionsFont, value); }
        }

        public bool PredictionsPicture
        {
            get { return Configuration.PictographicPrediction; }
            // The setting is stored first because the handler reads the new value back from
            // Configuration.
            set
            {
                Configuration.PictographicPrediction = value;
                OnPredictionsPictureChanged();
            }
        }

        public bool ListenPredictions
        {
            get { return Configuration.PredictionsAudition; }
            set
            {
                Configuration.PredictionsAudition = value;
                OnPredictionsAuditionChanged();
            }
        }

        public bool PredictionsDefinition
        {
            get { return Configuration.PredictionsDefinition; }
            set
            {
                Configuration.PredictionsDefinition = value;
                OnPredictionsDefinitionChanged();
            }
        }

        public bool ListenText
        {
            get { return Configuration.Reading; }
            set
            {
                Configuration.Reading = value;
                OnReadingChanged();
            }
        }

        public string PredictionsFont
        {
            get { return View.PredictionsFont.FontName; }
            // Same pairing as the definitions font: each setter reuses the other half of the
            // current font.
            set { View.PredictionsFont = NSFont.FromFontName(value, PredictionsFontSize); }
        }

        public int PredictionsFontSize
        {
            get { return (int)View.PredictionsFont.PointSize; }
            set { View.PredictionsFont = NSFont.FromFontName(PredictionsFont, value); }
        }

        public string SelectedPrediction
        {
            get { return View.SelectedPrediction; }
        }

        public bool Shortcuts
        {
            get { return View.Shortcuts; }
            set { View.Shortcuts = value; }
        }

        public PredictionsWindowController(IntPtr handle) : base(handle)
        {
        }

        public void Clear()
        {
            View.Clear();
        }

        public void Hide()
        {
            // Takes the window off screen without closing it, so WillClose and its Clear do not
            // run and the list is kept.
            Window.OrderOut(this);
        }

        /// <summary>
        /// Audition and reading only swap icons; neither changes the view.
        /// </summary>
        private void OnPredictionsAuditionChanged()
        {
            if (Configuration.PredictionsAudition)
            {
                AuditionToolBarItem.Image = NSImage.ImageNamed("PredictionsAudition.png");
            }
            else
            {
                AuditionToolBarItem.Image = NSImage.ImageNamed("PredictionsAuditionOff.png");
            }
        }

        private void OnPredictionsDefinitionChanged()
        {
            if (Configuration.PredictionsDefinition)
            {
                DefinitionToolBarItem.Image = NSImage.ImageNamed("PredictionsDefinition.png");
            }
            else
            {
                DefinitionToolBarItem.Image = NSImage.ImageNamed("PredictionsDefinitionOff.png");
            }

            // The view's definition area follows the same setting as the icon.
            View.ShowDefinition = Configuration.PredictionsDefinition;
        }

        private void OnPredictionsPictureChanged()
        {
            if (Configuration.PictographicPrediction)
            {
                PictureToolBarItem.Image = NSImage.ImageNamed("PredictionsPicture.png");
            }
            else
            {
                PictureToolBarItem.Image = NSImage.ImageNamed("PredictionsPictureOff.png");
            }

            View.ShowPicture = Configuration.PictographicPrediction;
        }

        private void OnReadingChanged()
        {
            if (Configuration.Reading)
            {
                ReadingToolBarItem.Image = NSImage.ImageNamed("PredictionsReading.png");
            }
            else
            {
                ReadingToolBarItem.Image = NSImage.ImageNamed("PredictionsReadingOff.png");
            }
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.BackgroundColor = NSColor.White;
            // Starts above ordinary windows, the same level SetTopmost(true) sets.
            Window.Level = NSWindowLevel.PopUpMenu;
            Window.WillClose += (sender, e) =>
            {
                View.Clear();
            };

            // Disabled here; no member of this class enables them again.
            AuditionToolBarItem.Enabled = false;
            ReadingToolBarItem.Enabled = false;
            // Each value is assigned to itself so the setters run and the icons and view match the
            // saved settings at startup, and again whenever the settings change.
            ApplyConfiguration();
            // Every later settings change repeats the sync, so the icons track Configuration
            // however it was edited.
            Configuration.ConfigurationChanged += (sender, e) => ApplyConfiguration();

            // Forwards the view's own sender rather than this controller.
            View.PredictionSelected += (sender, e) =>
            {
                PredictionSelected.Invoke(sender, e);
            };

            View.SelectionDidChange += (sender, e) =>
            {
                SelectionDidChange.Invoke(sender, e);
            };
        }

        private void ApplyConfiguration()
        {
            PredictionsDefinition = Configuration.PredictionsDefinition;
            PredictionsPicture = Configuration.PictographicPrediction;
            ListenPredictions = Configuration.PredictionsAudition;
            ListenText = Configuration.Reading;
        }

        public void SelectNext()
        {
            View.SelectNextPrediction();
        }

        public void SelectPrevious()
        {
            View.SelectPreviousPrediction();
        }

        public void SetPredictions(List<string> predictions)
        {
            View.Predictions = predictions;
        }

        public void SetTopmost(bool topmost)
        {
            // PopUpMenu keeps the window over ordinary windows; Normal lets it fall behind them.
            if (topmost)
            {
                Window.Level = NSWindowLevel.PopUpMenu;
            }
            else
            {
                Window.Level = NSWindowLevel.Normal;
            }
        }

        public void Show()
        { 
            Window.MakeKeyAndOrderFront(this);
        }

        public void ShowDialog()
        {
            // Blocks the caller in a modal session until StopModal or AbortModal is called; this
            // class calls neither.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        #region XCode

        /// <summary>
        /// Each toggle goes through its property, so the setting is stored and the icon swapped in
        /// one step.
        /// </summary>
        [Action("AuditionToolBarItem_Clicked:")]
        private void AuditionToolBarItem_Clicked(Foundation.NSObject sender)
        {
            ListenPredictions = !ListenPredictions;
        }

        [Action("ConfigurationToolBarItem_Clicked:")]
        private void ConfigurationToolBarItem_Clicked(Foundation.NSObject sender)
        {
            // Any change this makes to Configuration comes back here through ConfigurationChanged.
            PhonoWriter.ShowConfiguration();
        }

        [Action("DefinitionToolBarItem_Clicked:")]
        private void DefinitionToolBarItem_Clicked(Foundation.NSObject sender)
        {
            PredictionsDefinition = !PredictionsDefinition;
        }

        [Action("PictureToolBarItem_Clicked:")]
        private void PictureToolBarItem_Clicked(Foundation.NSObject sender)
        {
            PredictionsPicture = !PredictionsPicture;
        }

        [Action("ReadingToolBarItem_Clicked:")]
        private void ReadingToolBarItem_Clicked(Foundation.NSObject sender)
        {
            ListenText = !ListenText;
        }

        /// <summary>
        /// Bound by the interface file; the On...Changed handlers expect these to be set once
        /// WindowDidLoad has run.
        /// </summary>
        [Outlet]
        private NSToolbarItem AuditionToolBarItem { get; set; }

        [Outlet]
        private NSToolbarItem ConfigurationToolBarItem { get; set; }

        [Outlet]
        private NSToolbarItem DefinitionToolBarItem { get; set; }

        [Outlet]
        private NSToolbarItem PictureToolBarItem { get; set; }

        [Outlet]
        private NSToolbarItem ReadingToolBarItem { get; set; }
        
        /// <summary>
        /// Disposes each bound toolbar item and clears its reference, skipping any already null.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (AuditionToolBarItem != null) {
                AuditionToolBarItem.Dispose ();
                AuditionToolBarItem = null;
            }

            if (ConfigurationToolBarItem != null) {
                ConfigurationToolBarItem.Dispose ();
                ConfigurationToolBarItem = null;
            }

            if (DefinitionToolBarItem != null) {
                DefinitionToolBarItem.Dispose ();
                DefinitionToolBarItem = null;
            }

            if (PictureToolBarItem != null) {
                PictureToolBarItem.Dispose ();
                PictureToolBarItem = null;
            }

            if (ReadingToolBarItem != null) {
                ReadingToolBarItem.Dispose ();
                ReadingToolBarItem = null;
            }
        }

        #endregion
    }
}
