/*
 * Show is redeclared here with a bool return, so a class implementing this must implement
 * IWindow.Show explicitly, since C# methods cannot differ only by return type.
 */
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Shared
{
    public interface IDemoWindow : IWindow
    {
        bool Show();
    }
}
