using System;
using AppKit;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;

namespace ZALVAVIA.PhonoWriter.Mac.Services.SpyService
{
    /// <summary>
    /// Follows the other applications: the active one through NSWorkspace, their keys through a
    /// keyboard event tap, the focused text and its replacement through the accessibility API.
    /// </summary>
    public class SpyService : ZALVAVIA.PhonoWriter.Shared.Services.SpyService.SpyService
    {
        #region Fields
        private const int KeyboardEventKeycode = 9;

        private readonly ISpyProcess _process = new Default();
        private NSObject _activationObserver;
        private CFMachPort _tap;
        private CFRunLoopSource _tapSource;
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
            AXAPI.IsProcessTrustedWithOptions();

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
                // Without the accessibility trust, macOS makes no tap.
                _tap = CGEvent.CreateTap(CGEventTapLocation.Session, CGEventTapPlacement.HeadInsert, CGEventTapOptions.Default, CGEventMask.KeyDown | CGEventMask.KeyUp, KeyOfOtherApplication, IntPtr.Zero);
                if (_tap != null)
                {
                    _tapSource = _tap.CreateRunLoopSource();
                    CFRunLoop.Main.AddSource(_tapSource, CFRunLoop.ModeCommon);
                    CGEvent.TapEnable(_tap);
                }
            }
        }

        public override void Stop()
        {
            if (_tap != null)
            {
                CFRunLoop.Main.RemoveSource(_tapSource, CFRunLoop.ModeCommon);
                _tap.Invalidate();
                _tap = null;
            }

            _activationObserver?.Dispose();
        }
        #endregion

        #region Events
        /// <summary>
        /// A key typed in another application, before that application gets it: a key blocked when
        /// it comes is withheld, as it drives the predictions; after any other key up, the focused
        /// text is read.
        /// </summary>
        private IntPtr KeyOfOtherApplication(IntPtr proxy, CGEventType type, IntPtr eventRef, IntPtr userInfo)
        {
            if (CurrentProcessIsPhonoWriter)
            {
                return eventRef;
            }

            int keyCode = (int)AXAPI.CGEventGetIntegerValueField(eventRef, KeyboardEventKeycode);
            bool blocked = IsBlocked(keyCode);
            if (type == CGEventType.KeyDown)
            {
                OnKeyDown(keyCode);
                _process.KeyDown(eventRef);
            }
            else
            {
                OnKeyUp(keyCode);
                if (!IsPaused && !blocked)
                {
                    _element = AXAPI.GetAttributePtr(AXAPI.AXUIElementCreateSystemWide(), (string)AXAPI.AXAttributes.AXFocusedUIElement);
                    string text = AXAPI.GetStringAttribute(_element, (string)AXAPI.AXAttributes.AXValue);
                    int caret = (int)AXAPI.GetRangeAttribute(_element, (string)AXAPI.AXAttributes.AXSelectedTextRange).Location;

                    TextUtils.Find(text, Math.Min(caret, text.Length), OnPunctuationFound, OnSeparatorFound, (word) => OnTextFound(word, FetchTypeEnum.Typing));
                }
            }

            return blocked ? IntPtr.Zero : eventRef;
        }
        #endregion
    }
}
