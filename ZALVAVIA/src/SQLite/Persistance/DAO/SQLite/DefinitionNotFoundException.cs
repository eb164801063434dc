using System;
using System.Runtime.Serialization;

namespace SQLite.Persistance.DAO.SQLite
{
    /// <summary>
    /// Derives from Exception directly rather than ApplicationException, so a handler catching
    /// ApplicationException does not catch it; the constructors only forward message, inner
    /// exception or serialized state.
    /// </summary>
    [Serializable]
    internal class DefinitionNotFoundException : Exception
    {
        public DefinitionNotFoundException()
        {
        }

        public DefinitionNotFoundException(string message) : base(message)
        {
        }

        public DefinitionNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DefinitionNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
