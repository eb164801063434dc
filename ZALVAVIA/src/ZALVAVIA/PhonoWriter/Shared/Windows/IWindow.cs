/*
 * Minimal window contract: Close, Hide, Show and modal ShowDialog.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Windows
{
    public interface IWindow
    {
        void Close();
        void Hide();
        void Show();
        void ShowDialog();
    }
}
