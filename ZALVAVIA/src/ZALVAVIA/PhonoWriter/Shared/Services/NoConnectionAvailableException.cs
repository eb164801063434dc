using System;

namespace ZALVAVIA.PhonoWriter.Shared.Services
{
    /// <summary>
    /// The update feed could not be reached.
    /// </summary>
    public class NoConnectionAvailableException : Exception
    {
        public NoConnectionAvailableException(string message, Exception inner) : base(message, inner) { }
    }
}
