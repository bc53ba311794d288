/*
 * Version string constants; VerString and VersionStr both join "4.0" with the same build suffix,
 * so they are equal.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20191.353";
        private const string _majorMinor = "4.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "4.0" + _build;
        internal const string VerAsmName = "4";
    }
}
