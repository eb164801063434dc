/*
 * Implements every SpyProcess member as a no-op: each method that returns text gives String.Empty,
 * and the void mouse, key-down and Replace handlers do nothing. Callers therefore get empty
 * clicks, key results, selections and previous words, with no side effects on any input.
 */
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;
using System;

namespace ZALVAVIA.PhonoWriter.Client.Sources.Services.SpyService.Processes
{
    public class Dummy : SpyProcess, ISpyProcess
    {
        public override string Click()
        {
            return String.Empty;
        }

        public override string DoubleClick()
        {
            return String.Empty;
        }

        public override string GetPreviousWord()
        {
            return String.Empty;
        }

        public override void KeyDown(object e)
        {
        }

        /// <summary>
        /// Returns no text for any key event, whatever object is passed, including null.
        /// </summary>
        public override string KeyPress(object e)
        {
            return String.Empty;
        }

        public override string KeyUp(object e)
        {
            return String.Empty;
        }

        public override void MouseDown(object e)
        {
        }

        public override void MouseMove(object e)
        {
        }

        public override void MouseUp(object e)
        {
        }

        /// <summary>
        /// Ignores the fetch type, text and prediction, so nothing is ever replaced.
        /// </summary>
        public override void Replace(FetchTypeEnum fetchType, string text, string prediction)
        {
        }

        public override string Selection()
        {
            return String.Empty;
        }
    }
}
