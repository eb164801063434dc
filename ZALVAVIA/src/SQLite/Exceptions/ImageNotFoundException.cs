/*
 * Adds no members beyond the four standard constructors, so catching it by type is its only
 * distinction from ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace SQLite.Exceptions
{
    [Serializable]
    internal class ImageNotFoundException : System.ApplicationException
    {
        public ImageNotFoundException() { }
        public ImageNotFoundException(string message) : base(message) { }
        public ImageNotFoundException(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// Used by the serialization runtime to restore message and inner exception.
        /// </summary>
        protected ImageNotFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
