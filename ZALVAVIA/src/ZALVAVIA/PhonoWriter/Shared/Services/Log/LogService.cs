using System;
using System.IO;

namespace ZALVAVIA.PhonoWriter.Shared.Services.Log
{
    /// <summary>
    /// Appends the lines of every Log to one file; a line is kept when its level is among the
    /// flags of the mode.
    /// </summary>
    public class LogService
    {
        private readonly object _lock = new object();
        private string _file;
        private LogModes _mode;

        public LogService(string file, int mode)
        {
            _file = file;
            _mode = (LogModes)mode;
        }

        public void Write(LogModes level, string name, string format, params object[] args)
        {
            if (!_mode.HasFlag(level))
            {
                return;
            }

            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} : {3}{4}", DateTime.Now, level, name, message, Environment.NewLine);

            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.AppendAllText(_file, line);
            }
        }
    }
}
