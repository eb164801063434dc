/*
 * Kinds of input event, typing, click, selection or separator, that ISpyProcess.Replace takes.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Classes
{
    public enum FetchTypeEnum
    {
        Typing,
        Click,
        Selection,
        Separator
    }
}
