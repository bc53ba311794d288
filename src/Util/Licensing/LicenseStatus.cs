/*
 * Three license states as an internal enum; Valid is zero and the default.
 */
namespace C1.Util.Licensing
{
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }
}
