/*
 * Derives from ApplicationException and only forwards message, inner exception or serialized state
 * to the base, so handlers tell it apart solely by type.
 */
using System;
using System.Runtime.Serialization;

namespace SQLite.Exceptions
{
    [Serializable]
    internal class WordNotFoundException : System.ApplicationException
    {
        public WordNotFoundException() { }
        public WordNotFoundException(string message) : base(message) { }
        public WordNotFoundException(string message, System.Exception inner) : base(message, inner) { }
        protected WordNotFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
