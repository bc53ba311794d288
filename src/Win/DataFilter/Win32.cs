/*
 * Windows device-capability indexes for logical pixels per inch along x and y.
 */
namespace C1.Win.DataFilter
{
    internal static class Win32
    {
        internal const int LOGPIXELSX = 88;
        internal const int LOGPIXELSY = 90;
    }
}
