// Stand-in for the vendor's licence service, which checks a bought registration code. The service
// is not part of this build: this stand-in refuses every code, and nothing else turns a test or the
// program on.

namespace TPO.Licence
{
    /// <summary>
    /// Registration of a bought code (stand-in).
    /// </summary>
    public static class LicenceService
    {
        /// <summary>
        /// Hands the code to the licence service; the stand-in always refuses it.
        /// </summary>
        public static bool Register(string code)
        {
            return false;
        }
    }
}
