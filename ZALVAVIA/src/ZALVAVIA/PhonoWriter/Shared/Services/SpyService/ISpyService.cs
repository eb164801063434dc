/*
 * Extends ITextProvider with key-up, mouse-up and application-change events, Start, Pause, Resume
 * and Stop calls, single-key blocking beside the inherited list-based blocking, and flags for
 * pause state and whether the current process is PhonoWriter itself.
 */
using System;

namespace ZALVAVIA.PhonoWriter.Shared.Services.SpyService
{
    public interface ISpyService<T> : ZALVAVIA.PhonoWriter.Shared.Classes.ITextProvider
    {
        event EventHandler CurrentApplicationChanged;
        event EventHandler<int> KeyUp;
        event EventHandler<object> MouseUp;

        bool CurrentProcessIsPhonoWriter { get; set; }
        bool IsPaused { get; set; }

        void BlockKey(object key);
        void FocusLastWindow();
        string GetCurrentApplication();
        void OnKeyDown(int key);
        void OnKeyUp(int key);
        void Pause();
        void Resume();
        void Start(bool limited);
        void Stop();
        void UnblockKey(object key);
    }
}
