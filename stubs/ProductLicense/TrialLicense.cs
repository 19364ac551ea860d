// Stands in for Welvivio.ProductLicense.TrialLicense, the licence-code check of the outside product
// licence library, which can't be had here. Written from its callers (005_WelviVio
// WelvivioCommandListViewModel), called members only. It holds no licence and activates none:
// GetLicense and ConfigLicense always fail, so no licence check passes.
namespace Welvivio.ProductLicense
{
    public class TrialLicense
    {
        /// <summary>
        /// Error code given when no licence is found; the stand-in has no other.
        /// </summary>
        private const int NotLicensed = -1;

        private readonly int productSN;

        public TrialLicense(int productSN)
        {
            this.productSN = productSN;
            this.ProductName = string.Empty;
            this.ProductVersion = string.Empty;
            this.LicenseCode = string.Empty;
            this.ErrorCode = 0;
        }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string LicenseCode { get; set; }

        /// <summary>
        /// Code of the last failure, 0 before any.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Re-reads the licence for LicenseCode. There is none to read.
        /// </summary>
        public void UpdateLicense()
        {
            this.ErrorCode = NotLicensed;
        }

        /// <summary>
        /// Whether a valid licence is held. Never.
        /// </summary>
        public bool GetLicense()
        {
            this.ErrorCode = NotLicensed;
            return false;
        }

        /// <summary>
        /// Activates a licence and puts its code in LicenseCode. Always refused; LicenseCode is
        /// left as it was.
        /// </summary>
        public bool ConfigLicense()
        {
            this.ErrorCode = NotLicensed;
            return false;
        }

        /// <summary>
        /// Limits of the held licence. With no licence there are no dates or counts to report.
        /// </summary>
        public void GetLicenseStatus(ref LicenseStatus status)
        {
            status = new LicenseStatus();
        }

        /// <summary>
        /// What a licence code grants. No code grants anything here: no trial days.
        /// </summary>
        public void GetLicenseCodeInfo(string licenseCode, ref LicenseCodeInfo info)
        {
            info = new LicenseCodeInfo();
            info.TrialDays = 0;
        }
    }
}
