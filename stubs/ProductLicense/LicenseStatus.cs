// Stands in for Welvivio.ProductLicense.LicenseStatus of the outside product licence library, which
// can't be had here. Written from its callers (005_WelviVio WelvivioCommandListViewModel), called
// members only.
namespace Welvivio.ProductLicense
{
    using System;

    /// <summary>
    /// Limits of a licence, filled by TrialLicense.GetLicenseStatus.
    /// </summary>
    public struct LicenseStatus
    {
        /// <summary>
        /// Last date the licence was seen in use.
        /// </summary>
        public DateTime LKDT;

        public bool HasExpirationDateLimit;

        public DateTime ExpirationDate;

        public bool HasExecutionLimit;

        /// <summary>
        /// Runs left.
        /// </summary>
        public int ExecutionCounter;
    }
}
