using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The editor's window; its content view controller is the text provider.
    /// </summary>
    [Register("MainWindowController")]
    public class MainWindowController : NSWindowController, IMainWindow
    {
        #region Properties
        /// <summary>
        /// Every member below forwards to this property, which is null unless the content view
        /// controller is a MainViewController.
        /// </summary>
        public MainViewController View => ContentViewController as MainViewController;
        #endregion

        #region Events
        /// <summary>
        /// These explicit interface events attach handlers to the view itself, so subscribing and
        /// unsubscribing must both go through the interface.
        /// </summary>
        event EventHandler<int> ITextProvider.KeyDown
        {
            add { View.KeyDown += value; }
            remove { View.KeyDown -= value; }
        }

        event EventHandler<int> IMainWindow.KeyUp
        {
            add { View.KeyUp += value; }
            remove { View.KeyUp -= value; }
        }

        event EventHandler<TextFoundArgs> ITextProvider.TextFound
        {
            add { View.TextFound += value; }
            remove { View.TextFound -= value; }
        }

        event EventHandler<SeparatorFoundArgs> ITextProvider.SeparatorFound
        {
            add { View.SeparatorFound += value; }
            remove { View.SeparatorFound -= value; }
        }

        event EventHandler ITextProvider.PunctuationFound
        {
            add { View.PunctuationFound += value; }
            remove { View.PunctuationFound -= value; }
        }
        #endregion

        #region Constructors
        public MainWindowController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Brings the editor to the front, unless it is hidden.
        /// </summary>
        public void Activate()
        {
            if (Window.IsVisible)
            {
                Window.MakeKeyAndOrderFront(this);
            }
        }

        public void Apply(string input, string prediction)
        {
            View.Apply(input, prediction);
        }

        public void BlockKeys(List<int> keys)
        {
            View.BlockKeys(keys);
        }

        public string GetPreviousWord()
        {
            return View.GetPreviousWord();
        }

        public void Hide()
        {
            Window.OrderOut(this);
        }

        public void Show()
        {
            // Unlike Activate, this also shows the window when it is hidden.
            Window.MakeKeyAndOrderFront(this);
        }

        public void ShowDialog()
        {
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public void UnblockKeys(List<int> keys)
        {
            View.UnblockKeys(keys);
        }
        #endregion
    }
}
