// Stands in for Welvivio.Library.LicensePub, the client of the outside licence server, which can't be
// had here. Written from its callers (005_WelviVio SessionLicenseChecker), called members only.
// There is no server behind it: every login and session check is refused, so no licence check passes.
namespace Welvivio.Library.LicensePub
{
    public class LicensePub
    {
        /// <summary>
        /// Kind of licence lock; the callers store and read it as a number.
        /// </summary>
        public enum LockType
        {
        }

        private const string NoServer = "No licence server is available.";

        private string errorDescribe;

        public LicensePub()
        {
            this.errorDescribe = string.Empty;
        }

        /// <summary>
        /// Text of the last error.
        /// </summary>
        public string ErrorDescribe
        {
            get
            {
                return this.errorDescribe;
            }
        }

        /// <summary>
        /// Logs in for the given software type; softwareKind is left as given. Always refused.
        /// </summary>
        public bool LoginEx(uint softwareType, ref string softwareKind)
        {
            this.errorDescribe = NoServer;
            return false;
        }

        /// <summary>
        /// Checks that the session is still valid. There is never a session, so always false.
        /// </summary>
        public bool CheckSession()
        {
            this.errorDescribe = NoServer;
            return false;
        }

        /// <summary>
        /// Ends the session. There is never a session to end, so always false.
        /// </summary>
        public bool Logout()
        {
            this.errorDescribe = NoServer;
            return false;
        }
    }
}
