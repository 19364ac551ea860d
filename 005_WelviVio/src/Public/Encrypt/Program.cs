/*
 * Puts the application's license checker, a usage report and update checks behind static calls,
 * most of them going into two native DLLs. The static constructor reads the update server, setup
 * version and app name from the product config file and builds the work file path. Init must run
 * first: it picks a checker by product type, gives it a type code and program name, starts it,
 * reports usage with BeginPush and subscribes the caller's error handler. LicenseValide and
 * CheckLicenseNow then query that checker, and Clear sends EndPush and shuts the checker down.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using hN57rn1PxiwMr6nT1d;
using WelviVio.Public.Licensing;

using WelviVio.LIB;

namespace WelviVio.Public.Encrypt
{
    static public class Program
    {
        /// <summary>
        /// Stays null until Init creates a checker; LicenseValide and Clear test for null, but
        /// CheckLicenseNow does not, so it needs a successful Init first.
        /// </summary>
        static lS36rDSXmZfxdcZhvx licService;	//lic服务
        //配置信息
        static string szSetupVersion = "";//更新功能需要的参数
        static string szAppName = "";
        static string szUpdateUrl = "";
        private static string WorkFilePath;     //用户目录文件

        /// <summary>
        /// 根据软件类型取得授权服务使用的类型标识
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetSoftWareType(int type)
        {
            // An INI value other than -1 overrides the built-in code; any other negative value
            // wraps when cast, so -2 becomes 4294967294.
            if (type == 1)
            {
                int oldType = IniHelper.GetIntSetting("BaseConfigs", "OldSoftWareType", Product.DefaultConfigFile, -1);
                if (oldType != -1)
                    return (uint)oldType;
                return 1068;
            }

            int configType = IniHelper.GetIntSetting("BaseConfigs", "SoftWareType", Product.DefaultConfigFile, -1);
            if (configType != -1)
                return (uint)configType;
            // The product checks run in this order and the first true one wins. For example, with
            // SoftWareType unset, IsArchitecture false and IsFamliyLeader true the result is 38,
            // and with every check false it is 48.
            if (Product.IsArchitecture())
                return 50;
            if (Product.IsFamliyLeader())
                return 38;
            if (Product.IsEDD())
                return 49;
            if (Product.IsDec())
                return 51;
            if (Product.IsMEI())
                return 53;
            if (Product.IsMEIPRO())
                return 68;
            if (Product.IsPC())
                return 43;
            return 48;
        }

        /// <summary>
        /// 初始化授权服务
        /// 建议放于Main函数里
        /// </summary>
        /// <returns>是否初始化成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool Init(EventHandler licenseErrorHandler)
        {
            // Type 1 gets the parameterless checker and types 2 and 3 get one built with (1200,
            // 5). Any other type creates none, so on a first call licService is still the null set
            // by the static constructor and Init fails.
            int type = Product.GetSoftWareType();
            switch(type)
            {
                case 1:
                    licService = new SessionLicenseChecker();
                    break;
                case 2:
                    {
                        licService = new SessionLicenseChecker(1200, 5);
                    };
                    break;
                case 3:
                    {
                        licService = new SessionLicenseChecker(1200, 5);
                    };
                    break;
                default:
                    break;
            }
            if(licService == null)
            {
                WelviVio.Controls.BelbeTec.Show("初始化授权服务失败,请重建安装程序!");
                return false;
            }
             
            uint swtmpflag = Program.GetSoftWareType(type);
            // The type code and program name are stored on the checker before fVWySbuEj0 runs. Its
            // bool result is not checked, so Init returning true only means a checker exists;
            // LicenseValide reports the license state.
            licService.wjvhfN4ixX(swtmpflag);
            licService.HuGht4FbiY(Product.GetSoftWareName());
            licService.fVWySbuEj0();

            //更新软件使用次数。
            _BeginPush();
            // The handler is attached after startup, so an error raised during fVWySbuEj0 does not
            // reach it.
            if (null != licenseErrorHandler)
            {
                licService.fMJ2R47xZq += licenseErrorHandler;
            }
            
            return true;
        }

        public static bool LicenseValide
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns false before Init or after a failed Init; otherwise it returns the
                // checker's stored success flag.
                if (licService == null)
                    return false;
                return licService.P8OhzL6DLS();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckLicenseNow()
        {
            // Calls the checker's abstract vyjyMI0HE9 directly, rather than reading the stored
            // flag that LicenseValide uses.
            return licService.vyjyMI0HE9();
        }

        /// <summary>
        /// 关闭时或授权对话框将关闭时,请化用本函数
        /// 建议放于Main函数里
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public void Clear()
        {
            // EndPush is sent even when no checker exists, and the null test lets Clear run after
            // a failed Init.
            _EndPush();
            if (licService != null)
            {
                licService.MfCyTcDdJh();
            }
        }

        #region 字符串转换
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IntPtr mystring2Ptr(string s)
        {
            // Copies the string into unmanaged memory as null-terminated UTF-16 for the native
            // calls; a null string gives IntPtr.Zero.
            return Marshal.StringToHGlobalUni(s);
        }
        #endregion


        #region 检测软件使用数
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private bool _BeginPush()
        {
            try
            {
                // The native call runs on a thread-pool task, but t.Result blocks until it ends.
                // An exception inside the task, including a missing DLL, surfaces as an
                // AggregateException and the method returns false.
                Task<bool> t = Task.Factory.StartNew(() => {
                    // TimeStamp is the install date stored in the work file, not the current time
                    // as in OnUpdate.
                    return NativeMethods.BeginPush(new UpdateArgs {
                        EncryptType = (uint)WelviVio.LIB.Product.GetEncryptType(),
                        LockType = (uint)WelviVio.LIB.Product.GetLockType(),
                        UpdateUrl = mystring2Ptr(szUpdateUrl),
                        AppName = mystring2Ptr(szAppName),
                        SetupVersion = mystring2Ptr(szSetupVersion),
                        BuildVersion = mystring2Ptr(WelviVio.LIB.Product.GetSoftWareBuildVer()),
                        TimeStamp = mystring2Ptr(FormatDate(GetInstallServerDate()))
                    });
                });
                return t.Result;

            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static private bool _EndPush()
        {
            try
            {
                // Follows the same pattern as _BeginPush: it runs on a task, blocks on the result
                // and turns any exception into false.
                Task<bool> t = Task.Factory.StartNew(() => {
                    return NativeMethods.EndPush();
                });
                return t.Result;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 更新
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public string GetUpdateLastError()
        {
            // A zero pointer from the DLL becomes null.
            return Marshal.PtrToStringUni(UpdateMethods.GetUpdateLastError());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool OnUpdate(IntPtr hwnd)
        {
            try
            {
                UpdateArgs args = new UpdateArgs()
                {
                    EncryptType = (uint)WelviVio.LIB.Product.GetEncryptType(),
                    LockType = (uint)WelviVio.LIB.Product.GetLockType(),
                    UpdateUrl = mystring2Ptr(szUpdateUrl),
                    AppName = mystring2Ptr(szAppName),
                    SetupVersion = mystring2Ptr(szSetupVersion),
                    BuildVersion = mystring2Ptr(WelviVio.LIB.Product.GetSoftWareBuildVer()),
                    TimeStamp = mystring2Ptr(DateTime.Now.ToString("yyyyMMddHHmmss")),
                };
                // The native result is a byte and any nonzero value converts to true; an exception
                // while building the arguments or during the call gives false.
                bool result = Convert.ToBoolean(UpdateMethods.CheckAppUpdate(hwnd, args, mystring2Ptr(Product.InstallLocation)));

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 外部调用
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool OnTriggerStart(string cmd)
        {
            try
            {
                // Double quotes are removed, so a quoted path arrives bare. The DLL's byte result
                // is ignored, so true only means nothing threw; a null cmd throws inside the try
                // and returns false.
                NativeMethods.TriggerStart(mystring2Ptr(cmd.Replace("\"", "")));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool OnTriggerEnd(string cmd)
        {
            try
            {
                // Uses the same handling as OnTriggerStart, but calls the end entry point.
                NativeMethods.TriggerEnd(mystring2Ptr(cmd.Replace("\"", "")));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 试用相关
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime GetInstallServerDate()
        {
            DateTime tmpmac = DateTime.Now;

            // On the first run, or when the work file is missing or the value is empty, the
            // current time is written and also returned; later runs return the stored time.
            string installDate = IniHelper.GetSetting("VersionInfo", "InstallServerDate", WorkFilePath, "");
            var isEmpty = string.IsNullOrEmpty(installDate);
            if (!isEmpty)
            {
                tmpmac = ParseDate(installDate);
            }
            if (!File.Exists(WorkFilePath) | isEmpty)
            {
                IniHelper.WriteSetting("VersionInfo", "InstallServerDate", FormatDate(DateTime.Now), WorkFilePath);
            }

            return tmpmac;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string FormatDate(DateTime dtm)
        {
            return dtm.ToString("yyyyMMddHHmmss");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime ParseDate(string dtm)
        {
            DateTime result;
            // Tries the exact 14-digit invariant format, then DateTime.Parse with the current
            // culture, and finally falls back to the current time, so it never throws.
            if (DateTime.TryParseExact(dtm, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            try
            {
                return DateTime.Parse(dtm);
            }
            catch
            {
                return DateTime.Now;
            }
        }
        #endregion

        //static 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Program()
        {
            // Runs before the first use of any static member, so these settings and WorkFilePath
            // are ready when Init or OnUpdate read them; missing keys fall back to the given
            // defaults.
            szUpdateUrl = IniHelper.GetSetting("VersionInfo", "UpdateServer", Product.DefaultConfigFile, "");
            szSetupVersion = IniHelper.GetSetting("BaseConfigs", "SetupVer", Product.DefaultConfigFile, "1.3.4.7");
            szAppName = IniHelper.GetSetting("BaseConfigs", "AppName", Product.DefaultConfigFile, "BelraNia.dll");

            licService = null;

            WorkFilePath = Path.Combine(Product.WorkingLocation, "nechslppdhObn1bz5Rjkf7e");
        }

        /// <summary>
        /// Passed by value to both DLLs, so the field order and types must match the native
        /// structure; the string fields carry pointers made by mystring2Ptr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct UpdateArgs
        {

            internal uint EncryptType;
            internal uint LockType;
            internal IntPtr UpdateUrl;
            internal IntPtr AppName;
            internal IntPtr SetupVersion;
            internal IntPtr BuildVersion;
            internal IntPtr TimeStamp;
        }

        #region 使用统计
        private static class NativeMethods
        {
            /// <summary>
            /// BeginPush and EndPush are imported by ordinal and the trigger calls by name; the
            /// bool returns are marshaled as 4-byte Win32 BOOL values.
            /// </summary>
            [DllImport("hyhttp.dll", EntryPoint = "#1", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
            internal static extern bool BeginPush(UpdateArgs p0);

            [DllImport("hyhttp.dll", EntryPoint = "#2", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
            internal static extern bool EndPush();

            [DllImport("hyhttp.dll", EntryPoint = "OnTriggerStart", CallingConvention = CallingConvention.StdCall)]
            public static extern byte TriggerStart(IntPtr p0);
            [DllImport("hyhttp.dll", EntryPoint = "OnTriggerEnd", CallingConvention = CallingConvention.StdCall)]
            public static extern byte TriggerEnd(IntPtr p0);
        }
        #endregion

        #region 程序更新
        private static class UpdateMethods
        {

            /// <summary>
            /// Returns a byte that OnUpdate treats as true when nonzero; p2 receives the install
            /// location.
            /// </summary>
            [DllImport("UpdateBase.dll", EntryPoint = "CheckAppUpdate", CallingConvention = CallingConvention.StdCall)]
            public static extern byte CheckAppUpdate(IntPtr p0, UpdateArgs p1, IntPtr p2);


            [DllImport("UpdateBase.dll", EntryPoint = "GetUpdateLastError", CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr GetUpdateLastError();
        }
        #endregion
    }
}
