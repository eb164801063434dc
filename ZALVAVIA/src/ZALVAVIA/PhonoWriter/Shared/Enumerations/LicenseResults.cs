/*
 * Bit flags for licence check outcomes: OK is zero and every other member is a distinct power of
 * two, so several failures can be combined with | and tested separately with HasFlag.
 */
using System;

namespace ZALVAVIA.PhonoWriter.Shared.Enumerations
{
    [Flags]
    public enum LicenseResults
    {
        OK = 0,
        WrongFirstName = 1,
        WrongLastName = 2,
        WrongLicenseCode = 4,
        WrongSetupCode = 8,
        WrongKey = 16,
        CannotOpen = 32,
        CannotWrite = 64,
        FileCorrupted = 128,
        NetworkError = 256,
        Error101 = 512,
        Error102 = 1024,
        Error103 = 2048,
        Error104 = 4096,
        Error105 = 8192
    }
}
