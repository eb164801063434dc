/*
 * Three overall licence states: activated, wrong or demo.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Enumerations
{
    public enum LicenseState
    {
        Activated,
        Wrong,
        Demo
    }
}
