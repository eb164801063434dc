/*
 * Carries a message and an optional inner exception as an ApplicationException subtype that
 * callers can catch by type, with no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace SQLite.Exceptions
{
    [Serializable]
    internal class DictionaryNotFoundException : System.ApplicationException
    {
        public DictionaryNotFoundException() { }
        public DictionaryNotFoundException(string message) : base(message) { }
        public DictionaryNotFoundException(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// Rebuilds the exception from serialized data; it works with the Serializable attribute.
        /// </summary>
        protected DictionaryNotFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
