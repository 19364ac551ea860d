// Stands in for Welvivio.ProductLicense.License, the base of the add-in's licence checkers in the
// outside product licence library, which can't be had here. Written from its callers
// (005_WelviVio WelvivioCommandListViewModel), called members only.
namespace Welvivio.ProductLicense
{
    using System.Windows.Forms;

    public abstract class License
    {
        /// <summary>
        /// Text of the last licence failure, shown by ShowErrorMessage.
        /// </summary>
        protected string errMsg;

        protected License()
        {
            this.errMsg = string.Empty;
            this.IsAdmin = false;
        }

        /// <summary>
        /// Whether the last check found a valid licence. Starts false.
        /// </summary>
        protected bool IsAdmin { get; set; }

        public abstract bool CheckLicense();

        public abstract bool CheckLicenseWhenBegin();

        public abstract void CheckCount();

        /// <summary>
        /// Shows the last failure text, if there is one.
        /// </summary>
        protected void ShowErrorMessage()
        {
            if (!string.IsNullOrEmpty(this.errMsg))
            {
                MessageBox.Show(this.errMsg);
            }
        }

        /// <summary>
        /// Serial number of the product. No product is registered with this stand-in, so 0.
        /// </summary>
        protected uint GetProductSN()
        {
            return 0u;
        }

        /// <summary>
        /// Name of the product. No product is registered with this stand-in, so empty.
        /// </summary>
        protected string GetProductName()
        {
            return string.Empty;
        }
    }
}
