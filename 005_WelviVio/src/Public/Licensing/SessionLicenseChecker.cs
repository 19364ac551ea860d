/*
 * Logs in to a license service through LicensePub, using a software type and a lock type read from
 * the product configuration, then keeps checking the session on a background thread. fVWySbuEj0
 * runs Login, sets hdm2nLJfdQ to one of two messages depending on the outcome held in Am82uKCW93,
 * and starts the check thread. That thread sleeps expireSpan seconds between calls to vyjyMI0HE9.
 * Because expireSpan is static, every instance shares the interval set by the latest constructor
 * call or ExpireSpan assignment.
 */
namespace WelviVio.Public.Licensing
{
    using WelviVio.LIB;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Welvivio.Library.LicensePub;

    internal class SessionLicenseChecker : hN57rn1PxiwMr6nT1d.lS36rDSXmZfxdcZhvx
    {
        private int errorCount;
        private readonly LicensePub licensePub;
        private readonly string defaultSoftwareType;
        protected int maxErrorCount;
        private Thread checkThread;
        private static int expireSpan;

        public static int ExpireSpan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return expireSpan;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                expireSpan = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopCheckThread()
        {
            if (this.checkThread != null)
            {
                this.checkThread.Abort();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SessionLicenseChecker()
        {
            IXsdOsBNOoBY4hfmGA4.L64ModBgfql6vduk9eM.Ej63Ks6zwT2qm();
            // The default is 0x4b0 seconds, that is 1200 s or 20 minutes between session checks.
            expireSpan = 0x4b0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SessionLicenseChecker(int ExpireSpan = 0x4b0, int maxErrorNum = 5)
        {
            IXsdOsBNOoBY4hfmGA4.L64ModBgfql6vduk9eM.Ej63Ks6zwT2qm();
            this.licensePub = new LicensePub();
            this.maxErrorCount = 5;
            this.defaultSoftwareType = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7202).ToLower();
            expireSpan = ExpireSpan;
            this.maxErrorCount = maxErrorNum;
            this.Am82uKCW93 = false;
            this.errorCount = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool fVWySbuEj0()
        {
            this.Login();
            if (this.Am82uKCW93)
            {
                this.hdm2nLJfdQ = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7290);
            }
            else
            {
                this.hdm2nLJfdQ = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7308);
            }
            this.StartCheckThread();
            return this.Am82uKCW93;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadSoftwareType()
        {
            return IniHelper.GetSetting(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7374), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7392), Product.ConfigFile, this.defaultSoftwareType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LicensePub.LockType ReadLockType()
        {
            int num = 1;
            // num starts at 1, but TryParse sets it to 0 when the setting is not a valid integer,
            // so an unparsable value yields lock type 0.
            int.TryParse(IniHelper.GetSetting(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7374), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7440), Product.ConfigFile, t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0x148)), out num);
            return (LicensePub.LockType)num;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckThreadProc(object pThis)
        {
            SessionLicenseChecker checker = (SessionLicenseChecker)pThis;
            if (checker != null)
            {
                while (true)
                {
                    // expireSpan is read on each pass, so a change to ExpireSpan takes effect
                    // after the current sleep; with 1200 this sleeps 1,200,000 ms.
                    Thread.Sleep(expireSpan * 1000);
                    checker.vyjyMI0HE9();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartCheckThread()
        {
            // Any thread already started by this instance is stopped before a new one is created
            // and handed this instance as its argument.
            this.StopCheckThread();
            this.checkThread = new Thread(new ParameterizedThreadStart(SessionLicenseChecker.CheckThreadProc));
            this.checkThread.Start(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveSoftwareType(string szType)
        {
            IniHelper.WriteSetting(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7374), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7392), szType, Product.ConfigFile);
            // A case-insensitive match with the default type stores product software type 2; any
            // other type stores 3.
            if (string.Compare(szType, this.defaultSoftwareType, true) == 0)
            {
                Product.SaveSoftWareType(2);
                return;
            }
            Product.SaveSoftWareType(3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveLockType(LicensePub.LockType nLockMode)
        {
            IniHelper.WriteSetting(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7374), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7440), (int)nLockMode, Product.ConfigFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MfCyTcDdJh()
        {
            // On a successful logout hdm2nLJfdQ gets one message; on failure it gets another
            // message followed by LicensePub's ErrorDescribe.
            if (this.licensePub.Logout())
            {
                this.hdm2nLJfdQ = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7224);
            }
            else
            {
                this.hdm2nLJfdQ = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7256) + this.licensePub.ErrorDescribe;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Login()
        {
            string str = this.ReadSoftwareType();
            LicensePub.LockType type = this.ReadLockType();
            // License mode 0 logs in with the fixed value 0x22, and any other mode uses the value
            // from sYihO35A3g. LoginEx may rewrite str, and the lock type and the returned
            // software type are written back to the configuration only on success.
            if (this.ReadLicenseMode() == 0)
            {
                this.Am82uKCW93 = this.licensePub.LoginEx(0x22, ref str);
            }
            else
            {
                this.Am82uKCW93 = this.licensePub.LoginEx(this.sYihO35A3g(), ref str);
            }
            if (this.Am82uKCW93)
            {
                this.SaveLockType(type);
                this.SaveSoftwareType(str);
            }
            return this.Am82uKCW93;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool vyjyMI0HE9()
        {
            // A successful check resets the count, so only consecutive failures count toward
            // maxErrorCount. With the default of 5, five failed checks in a row clear Am82uKCW93
            // and call asPhJJcgWe.
            if (!this.licensePub.CheckSession())
            {
                this.errorCount++;
            }
            else
            {
                this.Am82uKCW93 = true;
                this.errorCount = 0;
            }
            // After the limit is reached, each further failed check repeats these steps, because
            // errorCount keeps growing until a check succeeds.
            if (this.errorCount >= this.maxErrorCount)
            {
                this.Am82uKCW93 = false;
                this.asPhJJcgWe();
                this.hdm2nLJfdQ = t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7344);
            }
            return this.Am82uKCW93;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ReadLicenseMode()
        {
            // Unlike the other settings, the license mode is read from Product.DefaultConfigFile.
            return Convert.ToInt32(IniHelper.GetSetting(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7374), t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7422), Product.DefaultConfigFile, t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0x148)));
        }
    }
}
