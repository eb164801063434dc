// Stands in for the Pocketsphinx binding, with the members Recognizers.cs calls. No French
// acoustic model can be had here, so the decoder takes the audio and hears no hypothesis.
using System;
using System.Collections.Generic;

namespace Pocketsphinx
{
    public class Config
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void SetString(string key, string value) => _values[key] = value;
        public void SetFloat(string key, double value) => _values[key] = value;
        public void SetInt(string key, int value) => _values[key] = value;
        public void SetBoolean(string key, bool value) => _values[key] = value;
    }

    public class Hypothesis
    {
        public string Hypstr { get; set; }
    }

    public class NBest
    {
        public string Hypstr { get; set; }
        public int Score { get; set; }
    }

    public class Decoder : IDisposable
    {
        public Decoder(Config config)
        {
        }

        public static Config DefaultConfig() => new Config();

        public void StartUtt() { }
        public void EndUtt() { }

        /// <summary>
        /// Takes 16-bit samples and returns how many it took.
        /// </summary>
        public int ProcessRaw(byte[] data, long size, bool noSearch, bool fullUtterance) => (int)(size / 2);

        /// <summary>
        /// Without an acoustic model nothing is heard: no hypothesis.
        /// </summary>
        public Hypothesis Hyp() => null;
        public IEnumerable<NBest> Nbest() => new NBest[0];

        public void Dispose() { }
    }
}
