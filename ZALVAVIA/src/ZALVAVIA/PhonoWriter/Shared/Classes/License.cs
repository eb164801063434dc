/*
 * Manages the program's activation by keeping the user's names, a license code, a setup code
 * derived from this machine and the license file, and an activation key, and deciding whether the
 * license is activated, demo or wrong. The constructor computes the setup code first and then
 * reads any existing license file, whose key is checked against that setup code. A key is either
 * typed in by the user (ActivateManual) or returned by a POST to the activation website
 * (ActivateOnline), which then writes it to the license file. The file's last write time feeds the
 * setup code, so Save keeps that time stamp when it rewrites an existing file.
 */
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ZALVAVIA.PhonoWriter.Shared.Classes
{
    public class License
    {
        private string _path;
        private LicenseState _state;
        private string _lastName;
        private string _firstName;
        /// <summary>
        /// Derived from the machine name and the license file's last write time; a negative value
        /// makes CheckIdentifiers report WrongSetupCode.
        /// </summary>
        private long _setupCode;
        private string _licenseCode;
        /// <summary>
        /// A key is valid when CheckKey's formula over the license code and the setup code gives
        /// exactly this number.
        /// </summary>
        private long _key;

        public string FirstName { get { return _firstName; } }
        public string LastName { get { return _lastName; } }
        public string LicenseCode { get { return _licenseCode; } }
        public long SetupCode { get { return _setupCode; } }
        public LicenseState State { get { return _state; } }

        public License(string path)
        {
            _path = path;
            _lastName = "";
            _firstName = "";
            _licenseCode = "";
            // Must run before Open, because Open checks the key against _setupCode. It also
            // creates the license file when it is missing, so the File.Exists test below is then
            // true, but an empty license code read back from it fails CheckKey.
            _setupCode = ComputeSetupCode();
            _state = LicenseState.Wrong;

            if (File.Exists(path)) Open(path);
        }

        /// <summary>
        /// Activates demo state.
        /// </summary>
        public void ActivateDemo()
        {
            _state = LicenseState.Demo;
        }

        /// <summary>
        /// Activates the license with a manual key.
        /// </summary>
        public LicenseResults ActivateManual(string firstName, string lastName, string licenseCode, long key)
        {
            _firstName = firstName;
            _lastName = lastName;
            _licenseCode = licenseCode;
            _key = key;

            // The identifiers are checked before the key, so a bad name or code is reported
            // instead of WrongKey.
            LicenseResults results = CheckIdentifiers();
            if (results != LicenseResults.OK) return results;

            results = CheckKey();
            if (results != LicenseResults.OK) return results;

            try
            {
                // Try to save the computed setup code on the disk
                long setupCode = ComputeSetupCode();
            }
            catch
            {
                return LicenseResults.CannotWrite;
            }

            _state = LicenseState.Activated;
            return LicenseResults.OK;
        }

        /// <summary>
        /// Tries to activate the software directly on the activation website.
        /// </summary>
        public LicenseResults ActivateOnline(string firstName, string lastName, string licenseCode)
        {
            _firstName = firstName;
            _lastName = lastName;
            _licenseCode = licenseCode;

            // Checks the names and the license code.
            LicenseResults checkIdentifiers = CheckIdentifiers();
            if (checkIdentifiers != LicenseResults.OK) return checkIdentifiers;

            // Tries to get the key from the website.
            try
            {
                // Creates the HTTP request.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://licensing.example/licences/web/activation.php");
                request.Method = "POST";
                request.UserAgent = "Mozilla / 5.0(Windows NT 6.2; WOW64; rv: 19.0) Gecko / 20100101 Firefox / 19.0";
                StringBuilder sb = new StringBuilder();
                // The form carries the license code, the setup code and both names; the reply is
                // either one of the error strings below or the key.
                sb.Append("code_licence=").Append(_licenseCode);
                sb.Append("&code_installation=").Append(_setupCode);
                sb.Append("&nom=").Append(_lastName);
                sb.Append("&prenom=").Append(_firstName);
                string content = string.Format(sb.ToString());
                byte[] data = Encoding.UTF8.GetBytes(content);

                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                string responseText = "";

                // Sends the request and analyses the response.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    responseText = reader.ReadToEnd();
                }

                // If there is no error.
                switch (responseText.Trim())
                {
                    // The reply is trimmed before matching, so a trailing newline still matches an
                    // error string; any other reply must parse as a 64-bit number to become the
                    // key.
                    case "Error 101": return LicenseResults.Error101;
                    case "Error 102": return LicenseResults.Error102;
                    case "Error 103": return LicenseResults.Error103;
                    case "Error 104": return LicenseResults.Error104;
                    case "Error 105": return LicenseResults.Error105;
                    default:
                        try
                        {
                            _key = Convert.ToInt64(responseText);
                        }
                        catch
                        {
                            return LicenseResults.WrongKey;
                        }
                        break;
                }
            }
            catch
            {
                // Any failure while building, sending or reading the request ends here, including
                // a refused connection or an HTTP error status, which GetResponse raises as an
                // exception.
                return LicenseResults.NetworkError;
            }

            // Writing the key to the license file lets Open find it again on the next start.
            if (!Save()) return LicenseResults.CannotWrite;

            _state = LicenseState.Activated;
            return LicenseResults.OK;
        }

        /// <summary>
        /// Checks the license.
        /// </summary>
        public LicenseState Check()
        {
            // If the license informations are all filled and the key is correct.
            if (Open(_path) == LicenseResults.OK && CheckKey() == LicenseResults.OK)
            {
                // Open has already set Activated when the key matches. A failed check leaves the
                // earlier state, so a demo state survives a missing or wrong file.
                _state = LicenseState.Activated;
            }

            return _state;
        }

        /// <summary>
        /// Checks the user names and the license code.
        /// </summary>
        private LicenseResults CheckIdentifiers()
        {
            // Each failing check is added with bitwise OR, so one result can name several wrong
            // fields and callers compare it with OK rather than with a single flag.
            LicenseResults results = LicenseResults.OK;
            if (string.IsNullOrWhiteSpace(_firstName)) results |= LicenseResults.WrongFirstName;
            if (string.IsNullOrWhiteSpace(_lastName)) results |= LicenseResults.WrongLastName;
            // At least five characters are required, so at least one character remains after the
            // four-character prefix that CheckKey skips.
            if (string.IsNullOrWhiteSpace(_licenseCode) || _licenseCode.Length < 5)
            {
                results |= LicenseResults.WrongLicenseCode;
            }
            if (_setupCode < 0) results |= LicenseResults.WrongSetupCode;

            return results;
        }

        /// <summary>
        /// Returns the result of the key verification.
        /// </summary>
        private LicenseResults CheckKey()
        {
            if (_licenseCode.Length < 4) return LicenseResults.WrongLicenseCode;

            long code = 0;
            // Only the text after the first four characters counts. If that text is not a number,
            // TryParse leaves code at 0 instead of failing.
            long.TryParse(_licenseCode.Substring(4), out code);

            // Integer division drops the remainder before the offset is subtracted; a number part
            // of 123 and a setup code of 1006 give |1129 / 3 − 5544332211| = |376 − 5544332211| =
            // 5544331835.
            return Math.Abs((code + _setupCode) / 3 - 5544332211) == _key ? LicenseResults.OK : LicenseResults.WrongKey;
        }

        /// <summary>
        /// Returns the unique key for the setup.
        /// </summary>
        private long ComputeSetupCode()
        {
            string hostName = Environment.MachineName;
            string hostCode = "";
            int fileCode = 0;

            // Concatenates the numeric code of each of the first nine characters of the machine
            // name; a host named "AB" gives "6566".
            for (int i = 0; i < hostName.Length && i < 9; ++i)
            {
                hostCode += ((short)hostName[i]).ToString();
            }
            // Cut to 18 digits so the string stays within the range of a long when it is converted
            // below.
            if (hostCode.Length > 18) hostCode = hostCode.Substring(0, 18);

            // The license file must exist so that its write time can be read; because Save keeps
            // that time on later rewrites, the setup code stays stable.
            if (!File.Exists(_path)) Save();
            // The time is formatted with the current culture, so the same instant can give a
            // different character sum under another culture.
            string fileTime = File.GetLastWriteTimeUtc(_path).ToString();

            for (int i = 0; i < fileTime.Length; ++i)
            {
                fileCode += (short)fileTime[i];
            }

            // With hostCode 6566 and a character sum of 1000, the result is 6566 / 1000 + 1000 =
            // 1006; a zero sum returns the host number alone.
            return fileCode != 0 ? Convert.ToInt64(hostCode) / fileCode + fileCode : Convert.ToInt64(hostCode);
        }

        /// <summary>
        /// Opens and reads a license file.
        /// </summary>
        private LicenseResults Open(string path)
        {
            _path = path;
            if (!File.Exists(path)) return LicenseResults.CannotOpen;

            StreamReader reader;
            try
            {
                reader = new StreamReader(path);
            }
            catch
            {
                return LicenseResults.CannotOpen;
            }

            string line = reader.ReadLine();
            if (line != "[Licence Key]")
            {
                reader.Close();
                return LicenseResults.FileCorrupted;
            }

            // Skips lines until one contains "Key"; a file that ends first counts as corrupted.
            while (true)
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    reader.Close();
                    return LicenseResults.FileCorrupted;
                }
                if (line.Contains("Key")) break;
            }

            // The next three lines are taken by position as license code, first name and last
            // name, the order in which Save writes them; their labels are not checked.
            string codeLink = reader.ReadLine();
            if (codeLink != null) _licenseCode = ParseLine(codeLink);
            string nameLink = reader.ReadLine();
            if (nameLink != null) _firstName = ParseLine(nameLink);
            string surnameLink = reader.ReadLine();
            if (surnameLink != null) _lastName = ParseLine(surnameLink);

            // The key comes from the line found by the loop above; a value that is not numeric
            // gives WrongKey.
            line = ParseLine(line);
            try
            {
                _key = Convert.ToInt64(line);
            }
            catch
            {
                reader.Close();
                return LicenseResults.WrongKey;
            }

            reader.Close();
            // A readable file activates the license only when its key matches; otherwise the state
            // is left unchanged.
            LicenseResults results = CheckKey();
            if (results == LicenseResults.OK) _state = LicenseState.Activated;
            return results;
        }

        /// <summary>
        /// Splits a line into key value pair, returns the value.
        /// </summary>
        private static string ParseLine(string line)
        {
            // "Key = 42" gives "42"; a line with no '=' gives an empty string, and a value
            // containing its own '=' keeps only the text before it.
            string[] splits = line.Split('=');
            if (splits.Length < 2) return "";
            return splits[1].Trim();
        }

        /// <summary>
        /// Saves the key in the license file.
        /// </summary>
        private bool Save()
        {
            DirectoryInfo directory = Directory.GetParent(_path);
            if (!directory.Exists) directory.Create();

            // Conserves the time stamp of the key files.
            bool fileExists = File.Exists(_path);
            DateTime saveTime = DateTime.Now;
            // Keeping the old write time of an existing file prevents the setup code, which
            // depends on it, from changing after a save.
            if (fileExists) saveTime = File.GetLastWriteTimeUtc(_path);

            // Writes the data.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[Licence Key]");
            sb.AppendLine("Key = " + _key);
            // Lowercasing leaves the numeric part that CheckKey parses unchanged.
            sb.AppendLine("LicenseCode = " + _licenseCode.ToLower());
            sb.AppendLine("FirstName = " + _firstName);
            sb.AppendLine("LastName = " + _lastName);
            File.WriteAllText(_path, sb.ToString());

            // Restores the time stamp of the key files.
            if (fileExists) File.SetLastWriteTimeUtc(_path, saveTime);

            return true;
        }
    }
}
