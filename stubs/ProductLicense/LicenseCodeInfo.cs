// Stands in for Welvivio.ProductLicense.LicenseCodeInfo of the outside product licence library,
// which can't be had here. Written from its callers (005_WelviVio WelvivioCommandListViewModel),
// called members only.
namespace Welvivio.ProductLicense
{
    /// <summary>
    /// What a licence code grants, filled by TrialLicense.GetLicenseCodeInfo.
    /// </summary>
    public struct LicenseCodeInfo
    {
        public int TrialDays;
    }
}
