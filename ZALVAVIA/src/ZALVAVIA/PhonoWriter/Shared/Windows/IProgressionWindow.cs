/*
 * Window showing a message and a numeric progress value, with Update taking both at once.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Windows
{
    public interface IProgressionWindow : IWindow
    {
        string Message { get; set; }
        double Value { get; set; }

        void Update(double progression, string message);
    }
}
