using System;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Shared.Windows
{
    /// <summary>
    /// The editor: a window that is also a source of text.
    /// </summary>
    public interface IMainWindow : IWindow, ITextProvider
    {
        event EventHandler<int> KeyUp;
    }
}
