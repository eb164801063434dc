/*
 * Per-application text hooks: lists of window class names and process names, mouse and keyboard
 * handlers taking raw event objects, methods returning captured text after clicks, key presses or
 * selection, and Replace writing a prediction back according to its FetchTypeEnum.
 */
using System.Collections.Generic;

using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Shared.Services.SpyService
{
    public interface ISpyProcess
    {
        List<string> ClassNames { get; }
        List<string> Processes { get; }

        string Click();
        string DoubleClick();
        string GetPreviousWord();
        void KeyDown(object e);
        string KeyPress(object e);
        string KeyUp(object e);
        void MouseDown(object e);
        void MouseMove(object e);
        void MouseUp(object e);
        void Replace(FetchTypeEnum fetchType, string text, string prediction);
        string Selection();
    }
}
