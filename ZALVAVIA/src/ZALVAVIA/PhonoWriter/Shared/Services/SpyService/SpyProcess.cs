using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Shared.Services.SpyService
{
    /// <summary>
    /// How the spy service handles one kind of application, named by its processes and window
    /// classes. Each member is a hook: an empty text means the process adds nothing and the
    /// service reads the focused text itself.
    /// </summary>
    public abstract class SpyProcess : ISpyProcess
    {
        public List<string> ClassNames { get; protected set; } = new List<string>();
        public List<string> Processes { get; protected set; } = new List<string>();

        public abstract string Click();
        public abstract string DoubleClick();
        public abstract string GetPreviousWord();
        public abstract void KeyDown(object e);
        public abstract string KeyPress(object e);
        public abstract string KeyUp(object e);
        public abstract void MouseDown(object e);
        public abstract void MouseMove(object e);
        public abstract void MouseUp(object e);
        public abstract void Replace(FetchTypeEnum fetchType, string text, string prediction);
        public abstract string Selection();
    }
}
