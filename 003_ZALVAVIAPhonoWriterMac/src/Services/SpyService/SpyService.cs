using System;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;

namespace ZALVAVIA.PhonoWriter.Mac.Services.SpyService
{
    /// <summary>
    /// Follows the other applications: the active one through NSWorkspace, their keys through a
    /// global monitor, the focused text and its replacement through the accessibility API.
    /// </summary>
    public class SpyService : ZALVAVIA.PhonoWriter.Shared.Services.SpyService.SpyService
    {
        #region Fields
        private readonly ISpyProcess _process = new Default();
        private NSObject _activationObserver;
        private NSObject _keyMonitor;
        private NSRunningApplication _lastApplication;
        private IntPtr _element = IntPtr.Zero;
        #endregion

        #region Overrides
        public override void Apply(string input, string prediction)
        {
            _process.Replace(FetchTypeEnum.Typing, input, prediction);

            string text = AXAPI.GetStringAttribute(_element, (string)AXAPI.AXAttributes.AXValue);
            NSRange caret = new NSRange(AXAPI.GetRangeAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedTextRange).Location, 0);
            AXAPI.SetRangeAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedTextRange, TextUtils.FindWordBoundries(text, caret));
            AXAPI.SetStringAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedText, prediction);
        }

        public override void FocusLastWindow()
        {
            _lastApplication?.Activate(NSApplicationActivationOptions.ActivateIgnoringOtherWindows);
        }

        public override string GetCurrentApplication()
        {
            return NSWorkspace.SharedWorkspace.FrontmostApplication?.LocalizedName;
        }

        public override string GetPreviousWord()
        {
            string text = AXAPI.GetStringAttribute(_element, (string)AXAPI.AXAttributes.AXValue);
            return TextUtils.GetPreviousWord(text, (int)AXAPI.GetRangeAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedTextRange).Location);
        }

        /// <summary>
        /// In demo mode, the keys of other applications aren't followed.
        /// </summary>
        protected override void OnStart(bool limited)
        {
            _activationObserver = NSWorkspace.Notifications.ObserveDidActivateApplication((sender, e) =>
            {
                CurrentProcessIsPhonoWriter = e.Application.ProcessIdentifier == NSRunningApplication.CurrentApplication.ProcessIdentifier;
                if (!CurrentProcessIsPhonoWriter)
                {
                    _lastApplication = e.Application;
                }

                OnCurrentApplicationChanged();
            });

            if (!limited)
            {
                _keyMonitor = NSEvent.AddGlobalMonitorForEventsMatchingMask(NSEventMask.KeyDown | NSEventMask.KeyUp, KeyOfOtherApplication);
            }
        }

        public override void Stop()
        {
            if (_keyMonitor != null)
            {
                NSEvent.RemoveMonitor(_keyMonitor);
                _keyMonitor = null;
            }

            _activationObserver?.Dispose();
        }
        #endregion

        #region Events
        /// <summary>
        /// A key typed in another application: after it, the focused text is read.
        /// </summary>
        private void KeyOfOtherApplication(NSEvent e)
        {
            if (e.Type == NSEventType.KeyUp)
            {
                OnKeyUp(e.KeyCode);
                return;
            }

            OnKeyDown(e.KeyCode);
            _process.KeyDown(e);
            if (IsPaused || IsBlocked(e.KeyCode))
            {
                return;
            }

            _element = AXAPI.GetAttributePtr(AXAPI.AXUIElementCreateSystemWide(), (string)AXAPI.AXAttributes.AXFocusedUIElement);
            string text = AXAPI.GetStringAttribute(_element, (string)AXAPI.AXAttributes.AXValue);
            int caret = (int)AXAPI.GetRangeAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedTextRange).Location;

            TextUtils.Find(text, Math.Min(caret, text.Length), OnPunctuationFound, OnSeparatorFound, (word) => OnTextFound(word, FetchTypeEnum.Typing));
        }
        #endregion
    }
}
