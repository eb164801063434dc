/*
 * Converts objects of one type, fixed at construction, to and from JSON text with
 * DataContractJsonSerializer.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

namespace ZALVAVIA.PhonoWriter.Shared
{
    public class Serializer
    {
        private DataContractJsonSerializer _serializer;

        public Serializer(Type type)
        {
            this._serializer = new DataContractJsonSerializer(type);
        }

        public string Serialize(object request)
        {
            using (var memoryStream = new MemoryStream())
            {
                _serializer.WriteObject(memoryStream, request);
                // Rewinds the stream so the reader starts at the JSON just written rather than at
                // its end.
                memoryStream.Position = 0;
                using (var streamReader = new StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        public object Deserialize(string serialized)
        {
            // Everything before the first brace is dropped, e.g. "2{\"a\":1}" becomes "{\"a\":1}";
            // text without any brace gives -1 here, and Substring(-1) throws
            // ArgumentOutOfRangeException.
            var indexOfBracket = serialized.IndexOf('{'); // that removes version numbers at the beginning of files
            serialized = serialized.Substring(indexOfBracket);
            // Encodes the trimmed text as UTF-8 bytes for ReadObject, which returns the object as
            // a plain object that callers must cast.
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(serialized)))
            {
                memoryStream.Position = 0;
                return _serializer.ReadObject(memoryStream);
            }
        }
    }
}
