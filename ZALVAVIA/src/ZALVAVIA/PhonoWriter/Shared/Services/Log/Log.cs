namespace ZALVAVIA.PhonoWriter.Shared.Services.Log
{
    /// <summary>
    /// Writes the lines of one named part of the program through the shared LogService.
    /// </summary>
    public class Log
    {
        private LogService _service;
        private string _name;

        /// <summary>
        /// The name is written on every line, so lines from different parts of the program can be
        /// told apart in the one file.
        /// </summary>
        public Log(LogService service, string name)
        {
            _service = service;
            _name = name;
        }

        /// <summary>
        /// The arguments are formatted only when the service keeps this level.
        /// </summary>
        public void Debug(string format, params object[] args)
        {
            _service.Write(LogModes.DEBUG, _name, format, args);
        }

        public void Info(string format, params object[] args)
        {
            _service.Write(LogModes.INFO, _name, format, args);
        }

        public void Warn(string format, params object[] args)
        {
            _service.Write(LogModes.WARN, _name, format, args);
        }

        public void Error(string format, params object[] args)
        {
            _service.Write(LogModes.ERROR, _name, format, args);
        }

        public void Fatal(string format, params object[] args)
        {
            _service.Write(LogModes.FATAL, _name, format, args);
        }
    }
}
