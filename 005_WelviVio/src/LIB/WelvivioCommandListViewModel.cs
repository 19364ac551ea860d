/*
 * Decides whether the product may run, by driving a TrialLicense from the base License library and
 * recording trial state through Product. CheckLicense either grants access outright for one
 * Product variant or runs CheckLicenseUpLevel, which reads a licence code file, validates it,
 * activates and rewrites the file when validation fails, and then applies the expiration-date and
 * execution-count limits. CheckLicenseWhenBegin only reads the IsAdmin result that CheckLicense
 * left behind, so CheckLicense must run first. Separate time-based paths mirror timestamps and
 * counters in hidden .syscache INI files and in the current user's registry. They take the
 * earliest stored start and the latest stored stamp, and a BackgroundWorker keeps refreshing these
 * while the process runs.
 */
using WelviVio.Controls;
using WelviVio.Public.Encrypt;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using License = Welvivio.ProductLicense.License;
using LicenseCodeInfo = Welvivio.ProductLicense.LicenseCodeInfo;
using LicenseStatus = Welvivio.ProductLicense.LicenseStatus;
using TrialLicense = Welvivio.ProductLicense.TrialLicense;

namespace WelviVio.LIB
{
    /// <summary>
    /// License subclass whose overrides set IsAdmin and errMsg; every other member is a private
    /// helper for those checks.
    /// </summary>
    internal class WelvivioCommandListViewModel : License
    {
        /// <summary>
        /// Static, so all instances share it; IsRunOutDateTime and CheckLicenseOnlyOne each replace
        /// it with a new worker.
        /// </summary>
        private static BackgroundWorker _timer;
        /// <summary>
        /// Set once a remaining-days popup has been shown, so the time-based paths warn only once
        /// per instance.
        /// </summary>
        private bool IsWarning;
        /// <summary>
        /// Product config file used by the counter-based path (CheckLicenseOnlyOne); the manager
        /// file below is used by the date-range path (IsRunOutDateTime).
        /// </summary>
        private readonly string _productConfigFile;
        private readonly string _productManagerConfigFile;
        /// <summary>
        /// Registry subkey under HKEY_CURRENT_USER used by every registry helper; _managerRegSubKey
        /// is used only as the INI section name.
        /// </summary>
        private readonly string _regSubKey;
        private readonly string _managerRegSubKey;
        /// <summary>
        /// Counter compared against 129600 in CheckRequestInterValTime; it is loaded from the
        /// stored seconds value and grows by 60 on each background pass.
        /// </summary>
        private int _requestInterval;
        /// <summary>
        /// Remaining trial days shown in the warning popups.
        /// </summary>
        private int _trialDays;
        private string _licenseCode;
        private string _regCode;
        private TrialLicense _license;

        private TrialLicense _managerLicense;

        private string _adminLicenseCode;

        private TrialLicense _adminLicense;

        /// <summary>
        /// Cached licence file paths; an empty string means the path has not been computed yet.
        /// </summary>
        private string _licenseCodeFile;

        private string _adminLicenseCodeFile;

        public WelvivioCommandListViewModel()
        {
            // %public% expands to the shared public profile, so both files are common to all users
            // of the machine.
            _productConfigFile = Environment.ExpandEnvironmentVariables(@"%public%\Documents\Welvivio\wf.syscache");
            _productManagerConfigFile = Environment.ExpandEnvironmentVariables(@"%public%\Documents\Welvivio\zs.syscache");
            // The software version is part of both subkeys, so each version keeps its own stored
            // values.
            _regSubKey = @"software\taldevo\" + Product.GetSoftWareVer();
            _managerRegSubKey = @"software\taldevoA\" + Product.GetSoftWareVer();
            // Starts at the limit, so CheckRequestInterValTime fails until WriteRequestInterval
            // reloads the stored value.
            _requestInterval = 129600;
            _licenseCodeFile = string.Empty;
            _adminLicenseCodeFile = string.Empty;
            // Remains false until CheckLicense runs; CheckLicenseWhenBegin depends on that.
            IsAdmin = false;
        }

        public override bool CheckLicense()
        {
            // For either MEI variant with software type 1, access is granted without reading any
            // licence file.
            if (Product.IsMEI() || Product.IsMEIPRO())
            {
                if (Product.GetSoftWareType() == 1)
                {
                    IsAdmin = true;
                    return true;
                }
            }

            // Overwrites the IsAdmin that CheckLicenseUpLevel set, using its return value instead
            // (normally the same).
            IsAdmin = CheckLicenseUpLevel();
            return IsAdmin;
        }

        public override bool CheckLicenseWhenBegin()
        {
            // On failure, records software type 3 and calls the base ShowErrorMessage with
            // whatever errMsg the last check left.
            if (!IsAdmin)
            {
                Product.SaveSoftWareType(3);
                ShowErrorMessage();
            }
            return IsAdmin;
        }

        /// <summary>
        /// Empty override, so calls to it have no effect here; execution counts are handled inside
        /// CheckLicenseUpLevel.
        /// </summary>
        public override void CheckCount()
        {
        }

        /// <summary>
        /// 按配置文件中的到期日期判断试用
        /// </summary>
        private bool CheckLicenseByConfigDate()
        {
            // Fallback expiry, used when the TrialEndTime setting is missing, cannot be decrypted
            // or is not a date.
            var expireDT = new DateTime(2015, 9, 30);
            try
            {
                expireDT = Convert.ToDateTime(HYStringEncryptUtility.Decrypt(IniHelper.GetSetting("AppSetting", "TrialEndTime", Product.DefaultConfigFile, string.Empty)));
            }
            catch
            {
                expireDT = new DateTime(2015, 9, 30);
            }

            Product.SaveTrialExpirationType(1);
            if (DateTime.Now < expireDT)
            {
                IsAdmin = true;
                // TimeSpan.Days truncates, so 5 days 23 hours gives 5; the popup therefore appears
                // for 0 to 5 remaining days.
                var days = (expireDT - DateTime.Now).Days;
                Product.SaveTrialExecutionDays(days);
                if (days < 6)
                {
                    IsWarning = true;
                    MessageBox.Show(string.Format("宏业预算指标预测试用版还可以使用:{0}天", days));
                }
                errMsg = string.Empty;
            }
            else
            {
                Product.SaveTrialExecutionDays(0);
                errMsg = "试用限制结束.";
                IsAdmin = false;
                Product.SaveSoftWareType(3);
            }
            return IsAdmin;
        }

        #region 软件启动之时在系统中写入数据，以控制时间的连贯性 2021.07.19
        /// <summary>
        /// 判断当前时间是否在启动时间与结束时间允许的范围内
        /// 通过后保存当前时间，并启动后台监测
        /// </summary>
        private bool IsRunOutDateTime()
        {
            // Order matters: SystemTime is stamped first, then ReadStartDateTime stores the
            // earliest start back to both stores, and ReadEndDateTime returns the latest saved
            // stamp.
            WriteLatestAdminDatetime();
            var startDataTime = ReadStartDateTime();
            var endDataTime = ReadEndDateTime();
            // The allowed window is six calendar months from the earliest recorded start.
            var expireDateTime = startDataTime.AddMonths(6);

            DateTime nowDateTime = DateTime.Now;
            // Now is saved as the latest stamp only after the range passes, so a clock moved back
            // before that stamp fails on the next start.
            if (!CheckDateRange(startDataTime, endDataTime))
            {
                return false;
            }

            SaveAdminDateTime(nowDateTime);

            // 显示的内容
            _trialDays = GetRegTrueRequestInterValTimeByDay(nowDateTime, expireDateTime);
            if (!IsWarning && _trialDays < 6)
            {
                IsWarning = true;
                BelbeTec.Information(string.Format("宏业预算指标预测试用版还可以使用:{0}天", _trialDays + 1));
            }

            // Starts the hourly loop that keeps advancing the stored latest stamp while the
            // program runs.
            _timer = new BackgroundWorker();
            _timer.DoWork += _timer_DoWork;
            _timer.RunWorkerAsync();
            return true;
        }

        /// <summary>
        /// True only when d1 is strictly later than d2; equal times do not count as run out.
        /// </summary>
        private bool IsRunOutDateTime(DateTime d1, DateTime d2)
        {
            return d1 > d2;
        }

        private bool CheckLicenseOnlyOne()
        {
            // Stamps SystemTime and hides the file; if that fails, _requestInterval is zeroed, but
            // the next call reloads it from storage.
            WriteLatestDateTime();
            // Records the earliest first-run stamp, reloads the counter from the larger stored
            // value and computes _trialDays from it.
            WriteRequestInterval();
            // Writes the reloaded counter and the current time back to both the INI file and the
            // registry.
            WriteLatestDateTime(DateTime.Now);

            // Fails once the stored counter has reached 129600.
            if (!CheckRequestInterValTime())
            {
                return false;
            }

            if (!IsWarning && _trialDays < 6)
            {
                IsWarning = true;
                MessageBox.Show(string.Format("宏业预算指标预测试用版还可以使用:{0}天", _trialDays + 1));
            }

            _timer = new BackgroundWorker();
            _timer.DoWork += _timer_DoWorkOnlyOne;
            _timer.RunWorkerAsync();

            return true;
        }

        /// <summary>
        /// 后台监测函数
        /// </summary>
        private void _timer_DoWork(object sender, DoWorkEventArgs e)
        {
            // Never exits, so it runs on its worker thread for the life of the process.
            while (true)
            {
                // Start and end are read before the one-hour sleep, so the check after waking
                // compares against values from an hour earlier.
                var startDataTime = ReadStartDateTime();
                var endDataTime = ReadEndDateTime();

                Thread.Sleep(60 * 60 * 1000); // 60分钟运行一次
                // The stamp is advanced only while the range is still valid; once it fails,
                // IsAdmin and errMsg stay in their failed state.
                if (CheckDateRange(startDataTime, endDataTime))
                {
                    SaveAdminDateTime(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// 后台监测函数
        /// </summary>
        private void _timer_DoWorkOnlyOne(object sender, DoWorkEventArgs e)
        {
            // The divisor is clamped to 1..3600, so the sleep below ranges from one hour down to
            // 1000 ms (3,600,000 / 3600).
            var requestInterVal = IniHelper.GetIntSetting(_managerRegSubKey, "RequestInterValTime", _productConfigFile, 1);
            if (requestInterVal <= 0 || requestInterVal > 60 * 60)
            {
                requestInterVal = 1;
            }
            while (true)
            {
                // Each pass takes the larger stored counter, adds 60 and writes it back; at the
                // hourly rate, a counter that starts at 0 reaches 129600 after 2160 passes.
                var requestInterval = ReadRequestInterValTime();
                _requestInterval = requestInterval + 60;
                WriteLatestDateTime(DateTime.Now);
                Thread.Sleep(60 * 60 * 1000 / requestInterVal);
                // A failed check only updates IsAdmin, errMsg and the software type; the loop
                // keeps running either way.
                if (CheckRequestInterValTime())
                {
                    continue;
                }
            }
        }

        private bool CheckDateRange(DateTime startDateTime, DateTime endDateTime)
        {
            // Resets IsAdmin to true first, so a later valid range clears an earlier failure.
            IsAdmin = true;
            var expireDateTime = startDateTime.AddMonths(6);
            var nowDateTime = DateTime.Now;
            // Fails when the start is in the future, the latest saved stamp is after now (clock
            // set back), or now is past start plus six months; for example, a start seven months
            // ago fails.
            if (IsRunOutDateTime(startDateTime, nowDateTime) || IsRunOutDateTime(endDateTime, nowDateTime) || IsRunOutDateTime(nowDateTime, expireDateTime))
            {
                errMsg = "试用限制结束.";
                Product.SaveSoftWareType(3);
                IsAdmin = false;
            }
            return IsAdmin;
        }

        private bool CheckRequestInterValTime()
        {
            // Same reset-then-test pattern as CheckDateRange, but against the counter only.
            IsAdmin = true;
            if (_requestInterval >= 129600)
            {
                errMsg = "试用限制结束.";
                Product.SaveSoftWareType(3);
                IsAdmin = false;
            }
            return IsAdmin;
        }

        private void WriteLatestDateTime(DateTime nowDateTime)
        {
            try
            {
                string timeString = ConvertDateTimeToString(nowDateTime);
                // Same registry value name as SaveAdminDateTime, which ReadEndDateTime also reads,
                // so both paths share that value.
                IniHelper.WriteSetting(_managerRegSubKey, "RequestInterValTime", timeString, _productConfigFile);
                WriteRegStringValue("RequestInterValTime", timeString);

                // Stored as an INI entry and a registry DWORD; ReadRequestInterValTime takes the
                // larger of the two, so deleting one copy does not lower the counter.
                IniHelper.WriteSetting(_managerRegSubKey, "RequestInterValTimeSeconds", _requestInterval, _productConfigFile);
                WriteRegIntValue("RequestInterValTimeSeconds", _requestInterval);
            }
            catch (Exception)
            {
            }
        }

        private void WriteRequestInterval()
        {
            // Called only for its side effect of persisting the earliest stamp; the returned date
            // is discarded.
            RequestInterValIsNotNull();
            _requestInterval = ReadRequestInterValTime();
            _trialDays = CalculateTrialDay();
        }

        private DateTime ReadEndDateTime()
        {
            var defaultTime = new DateTime(2017, 11, 30);
            try
            {
                // Missing values default to now, so on a first run the latest stamp equals now and
                // the range check passes.
                string d1 = ReadStrFromRegistry("RequestInterValTime", ConvertDateTimeToString(DateTime.Now));
                var time1 = ConvertStringToDateTime(d1);

                string d2 = IniHelper.GetSetting(_managerRegSubKey, "RequestInterValTime", _productManagerConfigFile, ConvertDateTimeToString(DateTime.Now));
                var time2 = ConvertStringToDateTime(d2);

                // Takes the later of the registry and manager-file stamps, so removing one copy
                // cannot move the latest stamp earlier.
                defaultTime = MaxDateTime(time1, time2);
            }
            catch (Exception)
            {
                // Fixed fallback when reading throws; values that cannot be parsed already become
                // now inside ConvertStringToDateTime.
                defaultTime = new DateTime(2017, 11, 30);
            }
            return defaultTime;
        }

        private void SaveAdminDateTime(DateTime nowDateTime)
        {
            try
            {
                string timeString = ConvertDateTimeToString(nowDateTime);
                // Writes to the manager file, whereas WriteLatestDateTime writes to the product
                // file; both update the same registry value.
                IniHelper.WriteSetting(_managerRegSubKey, "RequestInterValTime", timeString, _productManagerConfigFile);
                WriteRegStringValue("RequestInterValTime", timeString);
            }
            catch (Exception)
            {
            }
        }

        private DateTime RequestInterValIsNotNull()
        {
            try
            {
                // Both reads default to now, so the first call records now, and later calls keep
                // whichever stored copy is older.
                var regValue = ReadStrFromRegistry("RequestInterValTimeWrite", ConvertDateTimeToString(DateTime.Now));
                var regDt = ConvertStringToDateTime(regValue);
                var iniValue = IniHelper.GetSetting(_managerRegSubKey, "RequestInterValTimeWrite", _productConfigFile, ConvertDateTimeToString(DateTime.Now));
                var iniDt = ConvertStringToDateTime(iniValue);

                // 保存最小的时间
                var latestDt = GetMinDateTime(regDt, iniDt);

                // Also records the current software version in the product file alongside the
                // stamp.
                IniHelper.WriteSetting(_managerRegSubKey, "SoftWareVer", Product.GetSoftWareVer(), _productConfigFile);
                IniHelper.WriteSetting(_managerRegSubKey, "RequestInterValTimeWrite", ConvertDateTimeToString(latestDt), _productConfigFile);
                WriteRegStringValue("RequestInterValTimeWrite", ConvertDateTimeToString(latestDt));
                return latestDt;
            }
            catch
            {
                // Fallback date returned when any step throws; nothing is written in that case.
                return new DateTime(2016, 04, 21);
            }
        }

        private int ReadRequestInterValTime()
        {
            // Both sources default to 0, so with nothing stored the counter starts at zero.
            var requestInterVal = IniHelper.GetIntSetting(_managerRegSubKey, "RequestInterValTimeSeconds", _productConfigFile, 0);
            try
            {
                // A registry value that is not a DWORD fails the int cast, and the helper then
                // returns the default 0.
                int intValue = ReadIntFromRegistry("RequestInterValTimeSeconds", 0);

                var retVal = Math.Max(requestInterVal, intValue);
                return retVal;
            }
            catch
            {
                return requestInterVal;
            }
        }

        private int CalculateTrialDay()
        {
            // Integer division: with _requestInterval 64800, (129600 - 64800) / 720 = 90; at
            // 129600 or above, the result is 0 or negative and is clamped to 0.
            var daysDiffer = ((129600 - _requestInterval) / 720);
            var tempDays = (daysDiffer <= 0 ? 0 : daysDiffer);
            Product.SaveTrialExpirationType(1);
            Product.SaveTrialExecutionDays(tempDays);
            return tempDays;
        }

        private int GetRegTrueRequestInterValTimeByDay(DateTime nowDt, DateTime expireDateTime)
        {
            // Whole days, truncated toward zero; this is called only after CheckDateRange passed,
            // so now is not after the expiry and the result is not negative.
            var daysDiffer = expireDateTime.Subtract(nowDt).Days;
            Product.SaveTrialExpirationType(1);
            Product.SaveTrialExecutionDays(daysDiffer);
            return daysDiffer;
        }
        #endregion

        private bool IsConfigFileExists
        {
            get
            {
                // True when the product config file exists.
                return File.Exists(_productConfigFile);
            }
        }

        #region tools
        /// <summary>
        /// 保存当前时间到配置文件
        /// </summary>
        private void WriteLatestDateTime()
        {
            try
            {
                string timeString = ConvertDateTimeToString(DateTime.Now);
                // The file is hidden after every write, adding the Hidden flag to its existing
                // attributes.
                IniHelper.WriteSetting(_managerRegSubKey, "SystemTime", timeString, _productConfigFile);
                FileAttributes attributes = File.GetAttributes(_productConfigFile);
                File.SetAttributes(_productConfigFile, attributes | FileAttributes.Hidden);
            }

            catch
            {
                // A failure here, such as an unwritable folder, zeroes the in-memory counter.
                _requestInterval = 0;
            }
        }

        private void WriteLatestAdminDatetime()
        {
            try
            {
                string timeString = ConvertDateTimeToString(DateTime.Now);
                // Same stamp as above, but in the manager file; failures are ignored.
                IniHelper.WriteSetting(_managerRegSubKey, "SystemTime", timeString, _productManagerConfigFile);
                FileAttributes attributes = File.GetAttributes(_productManagerConfigFile);
                File.SetAttributes(_productManagerConfigFile, attributes | FileAttributes.Hidden);
            }

            catch
            {
            }
        }

        private string ConvertDateTimeToString(DateTime dateTime)
        {
            // Fixed 24-hour format; values are read back through ConvertStringToDateTime.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private DateTime ConvertStringToDateTime(string value)
        {
            try
            {
                // A null or unparseable value becomes the current time, so damaged entries count
                // as now.
                return DateTime.Parse(value);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        private DateTime GetMinDateTime(DateTime dt1, DateTime dt2)
        {
            // On equal values dt2 is returned, which is the same instant.
            if (!(dt1 < dt2))
            {
                return dt2;
            }
            return dt1;
        }

        private DateTime MaxDateTime(DateTime dt1, DateTime dt2)
        {
            if (!(dt1 > dt2))
            {
                return dt2;
            }
            return dt1;
        }

        private bool IsLaterThan(DateTime dt1, DateTime dt2)
        {
            // True when dt1 is strictly later than dt2.
            return dt2 < dt1;
        }

        private string ReadStrFromRegistry(string name, string defaultValue)
        {
            try
            {
                // CreateSubKey opens the key or creates it, so even a read creates the key under
                // HKEY_CURRENT_USER.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(_regSubKey);
                // A stored value of another type fails the string cast and falls back to the
                // default.
                string value = (string)key.GetValue(name, defaultValue);
                key.Close();
                return value;
            }
            catch
            {
                return defaultValue;
            }
        }

        private int ReadIntFromRegistry(string name, int defaultValue)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(_regSubKey);
                // Same pattern for DWORD values; a string value fails the cast and returns
                // defaultValue.
                int value = (int)key.GetValue(name, defaultValue);
                key.Close();
                return value;
            }
            catch
            {
                return defaultValue;
            }
        }

        private void WriteRegStringValue(string name, string value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(_regSubKey);
                // A .NET int is stored as a REG_DWORD and a string as REG_SZ, matching the casts
                // in the read helpers.
                key.SetValue(name, value);
                key.Close();
            }
            catch
            {
            }
        }

        private void WriteRegIntValue(string name, int value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(_regSubKey);
                key.SetValue(name, value);
                key.Close();
            }
            catch
            {
            }
        }
        #endregion

        #region Read and Save DateTime in Windows register and configure file

        private bool CreateLicenseFile()
        {
            // Follows the same sequence as CheckLicenseUpLevel: read the code, build a license for
            // the product SN, update it, then validate it.
            _licenseCode = ReadLicenseCodeFromFile();
            _license = new TrialLicense((int)GetProductSN());
            _license.ProductName = GetProductName();
            _license.ProductVersion = Product.GetSoftWareVer();
            _license.LicenseCode = _licenseCode;

            _license.UpdateLicense();
            IsAdmin = _license.GetLicense();
            if (!IsAdmin)
            {
                {
                    // Activation writes the new code to LicenseCodePath; the recursive call then
                    // rereads it and replaces _license and IsAdmin.
                    if (!ConfigLicenseCode(_license, false))
                    {
                        errMsg = "激活有错误：" + _license.ErrorCode.ToString();
                        return false;
                    }
                    CreateLicenseFile();
                }
            }

            // Status is read from whatever _license holds after any recursion, so it reflects the
            // newly activated license.
            LicenseStatus status = new LicenseStatus();
            _license.GetLicenseStatus(ref status);
            var dtNow = DateTime.Now;
            var dtKey = status.LKDT;
            var ts = dtKey - dtNow;
            if (status.HasExpirationDateLimit)
            {
                // A status LKDT that is any number of minutes later than now is rejected with a
                // message asking the user to correct the system clock.
                if (ts.TotalMinutes > 0)
                {
                    errMsg = string.Format("系统时间不正确，请设置正确当前日期及时间（{0}、{1}）。", dtKey.ToString(), dtNow.ToString());
                    IsAdmin = false;
                    return false;
                }
                Product.SaveTrialExpirationType(1);
                // Truncated days; 0 to 5 remaining days triggers the popup.
                var daysDiffer = (status.ExpirationDate - dtNow).Days;
                Product.SaveTrialExecutionDays(daysDiffer);
                if (daysDiffer < 6)
                {
                    errMsg = string.Format("软件还可以使用{0}天，可免费升级到 1.5.2 版。", daysDiffer);
                    MessageBox.Show(errMsg);
                }
            }
            return IsAdmin;
        }

        private bool CheckLicenseUpLevel()
        {
            // Reads from LicenseCodePath, the same file that ConfigAdminLicense writes, so the
            // recursive retry sees the newly activated code.
            _adminLicenseCode = ReadLicenseCodeFromFile();
            _adminLicense = new TrialLicense((int)GetProductSN());
            _adminLicense.ProductName = GetProductName();
            _adminLicense.ProductVersion = Product.GetSoftWareVer();
            _adminLicense.LicenseCode = _adminLicenseCode;

            _adminLicense.UpdateLicense();
            IsAdmin = _adminLicense.GetLicense();
            if (!IsAdmin)
            {
                {
                    if (!ConfigAdminLicense())
                    {
                        errMsg = "激活有错误：" + _adminLicense.ErrorCode.ToString();
                        return false;
                    }
                    // The retry's return value is discarded; this call continues with the
                    // _adminLicense and IsAdmin that the retry left behind.
                    CheckLicenseUpLevel();
                }
            }
            LicenseStatus status = new LicenseStatus();
            _adminLicense.GetLicenseStatus(ref status);
            var dtNow = DateTime.Now;
            var dtKey = status.LKDT;
            var ts = dtKey - dtNow;
            int times;
            if (status.HasExpirationDateLimit)
            {
                if (ts.TotalMinutes > 0)
                {
                    errMsg = string.Format("系统时间不正确，请设置正确当前日期及时间（{0}、{1}）。", dtKey.ToString(), dtNow.ToString());
                    IsAdmin = false;
                    return false;
                }
                Product.SaveTrialExpirationType(1);
                var daysDiffer = (status.ExpirationDate - dtNow).Days;
                Product.SaveTrialExecutionDays(daysDiffer);
                if (daysDiffer < 6)
                {
                    errMsg = string.Format("软件还可以使用{0}天，可免费升级到 1.5.2 版。", daysDiffer);
                    MessageBox.Show(errMsg);
                }
            }
            // The execution limit is checked independently of the date limit; when both apply,
            // both popups can appear and the expiration type ends as 0.
            times = status.ExecutionCounter;
            if (status.HasExecutionLimit)
            {
                Product.SaveTrialExpirationType(0);
                Product.SaveTrialExecutionCounter(times);
                // Below 6 remaining runs, shows the popup; otherwise errMsg is cleared.
                if (times < 6)
                {
                    errMsg = string.Format("软件还可以使用{0}次，可免费升级到 1.5.2 版。", status.ExecutionCounter);
                    MessageBox.Show(errMsg);
                }
                else
                {
                    errMsg = string.Empty;
                }
            }
            return IsAdmin;
        }

        private bool CheckOldLicense()
        {
            _adminLicenseCode = ReadLicenseCodeFromFile();
            _adminLicense = new TrialLicense((int)GetProductSN());

            // With no stored code, a trial activation runs first and the code is then read back
            // from the file.
            if (string.IsNullOrEmpty(_adminLicenseCode))    // 认证信息不存在
            {
                // 进行试用授权
                var ret = _adminLicense.ConfigLicense();
                if (!ret)
                {
                    errMsg = "激活有错误：" + _adminLicense.ErrorCode.ToString();
                    return false;
                }
                _adminLicenseCode = ReadLicenseCodeFromFile();
            }

            LicenseCodeInfo licenseInfo = new LicenseCodeInfo();
            _adminLicense.GetLicenseCodeInfo(_adminLicenseCode, ref licenseInfo);
            var trialDays = licenseInfo.TrialDays;

            // 多终端应用的统一方法：
            var expireDT = ReadExpireDateTimeFromAppData(_adminLicenseCode, trialDays);
            var nowDT = DateTime.Now;
            if (trialDays > 0)
            {
                // Once expired, activation runs again and this method recurses; the outer call
                // then continues with the expiry it computed earlier.
                if (nowDT > expireDT)
                {
                    var ret = _adminLicense.ConfigLicense();   // 重新授权试用
                    if (!ret)
                    {
                        errMsg = "激活有错误：" + _adminLicense.ErrorCode.ToString();
                        return false;
                    }
                    CheckOldLicense();
                }
                // IsAdmin is set only when the code carries trial days; otherwise the method
                // returns IsAdmin unchanged.
                IsAdmin = true;
                var days = expireDT.Subtract(nowDT).Days;
                if (days < 6)
                {
                    // With 2 days 3 hours left, Days is 2 and the message shows 3.
                    errMsg = string.Format("软件还可以使用{0}天，可免费升级到 1.5.2 版。", days + 1);
                    BelbeTec.Information(errMsg);
                }
                else
                {
                    errMsg = string.Empty;
                }
            }
            return IsAdmin;
        }

        private DateTime ReadExpireDateTimeFromAppData(string licenseCode, int trialDays)
        {
            var expireDT = new DateTime(2000, 1, 1);
            // The file name is the product SN followed by _backup.ini, and each entry is keyed by
            // licence code under the manager section.
            var path = Environment.ExpandEnvironmentVariables(@"%public%\Documents\Welvivio\Config\" + GetProductSN() + "_backup.ini");
            var value = IniHelper.GetSetting(_managerRegSubKey, licenseCode, path, "");
            if (string.IsNullOrEmpty(value))
            {
                // The first lookup stores now plus trialDays; later lookups return the stored
                // value, and an unparseable value becomes now.
                expireDT = DateTime.Now.AddDays(trialDays);
                IniHelper.WriteSetting(_managerRegSubKey, licenseCode, ConvertDateTimeToString(expireDT), path);
            }
            else
            {
                expireDT = ConvertStringToDateTime(value);
            }
            return expireDT;
        }

        #endregion

        #region ReadWriteFile

        private DateTime ReadStartDateTime()
        {
            var defaultTime = new DateTime(2017, 5, 31);
            try
            {
                // Both stores default to now, so the earliest existing stamp is kept.
                string d4 = ReadStrFromRegistry("RequestInterValTimeWrite", ConvertDateTimeToString(DateTime.Now));
                var time4 = ConvertStringToDateTime(d4);

                string d5 = IniHelper.GetSetting(_managerRegSubKey, "RequestInterValTimeWrite", _productManagerConfigFile, ConvertDateTimeToString(DateTime.Now));
                var time5 = ConvertStringToDateTime(d5);

                defaultTime = GetMinDateTime(time4, time5);
                IniHelper.WriteSetting(_managerRegSubKey, "SoftWareVer", Product.GetSoftWareVer(), _productManagerConfigFile);

                var connectTime = ConvertDateTimeToString(defaultTime);
                // Writes the earliest start back to both the INI file and the registry, so both
                // then hold the same value.
                IniHelper.WriteSetting(_managerRegSubKey, "RequestInterValTimeWrite", connectTime, _productManagerConfigFile);
                WriteRegStringValue("RequestInterValTimeWrite", connectTime);
            }
            catch (Exception)
            {
                defaultTime = new DateTime(2017, 5, 31);
            }
            return defaultTime;
        }

        private bool ConfigAdminLicense()
        {
            // Cleared first, so a failed activation leaves IsAdmin false.
            IsAdmin = false;
            if (_adminLicense.ConfigLicense())
            {
                _adminLicenseCode = _adminLicense.LicenseCode;
                // Saved to LicenseCodePath, not AdminLicenseCodePath.
                SaveValueToLicenseCodeFile(_adminLicenseCode);
                return true;
            }
            return false;
        }

        private bool ConfigLicenseCode(TrialLicense license, bool isAdmin = false)
        {
            IsAdmin = false;
            if (license.ConfigLicense())
            {
                _adminLicenseCode = license.LicenseCode;
                // The isAdmin flag only selects which file receives the code; the code is always
                // kept in _adminLicenseCode.
                if (!isAdmin)
                {
                    SaveValueToLicenseCodeFile(_adminLicenseCode);
                }
                else
                {
                    SaveValueToAdminLicenseCodeFile(_adminLicenseCode);
                }
                return true;
            }
            return false;
        }

        private static string FormatProductSN(uint productSN)
        {
            // Pads to at least four digits, then moves digits 3-4 to the front; for example, 34
            // becomes "0034" and then "3400", and 12345 becomes "3412", dropping the fifth digit.
            string text = productSN.ToString("D4");
            string head = text.Substring(0, 2);
            return text.Substring(2, 2) + head + string.Empty;
        }

        /// <summary>
        /// 读取授权文件
        /// </summary>
        private string ReadLicenseCodeFromFile()
        {
            var path = LicenseCodePath;
            // A missing file yields an empty code, which callers treat as not yet activated.
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            StreamReader sr = new StreamReader(path);
            // Only the first line is used; an empty file gives null.
            var txtCode = sr.ReadLine();
            sr.Close();
            return txtCode;
        }

        private string ReadAdminLicenseCodeFromFile()
        {
            var path = AdminLicenseCodePath;
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            StreamReader sr = new StreamReader(path);
            var txtCode = sr.ReadLine();
            sr.Close();
            return txtCode;
        }
        #endregion

        #region Save License Code File

        /// <summary>
        /// 保存激活文件
        /// </summary>
        private void SaveValueToLicenseCodeFile(string regCode)
        {
            // Overwrites any existing file; the Config directory must already exist, or
            // StreamWriter throws.
            StreamWriter sw = new StreamWriter(LicenseCodePath);
            sw.WriteLine(regCode);
            sw.Close();
        }

        private void SaveValueToAdminLicenseCodeFile(string regCode)
        {
            StreamWriter sw = new StreamWriter(AdminLicenseCodePath);
            sw.WriteLine(regCode);
            sw.Close();
        }

        private string LicenseCodePath
        {
            get
            {
                // Computed once and cached in the field, so the product SN is read only on first
                // use.
                if (string.IsNullOrEmpty(_licenseCodeFile))
                {
                    var dir = Environment.ExpandEnvironmentVariables(@"%public%\Documents\Welvivio\Config\");
                    var name = FormatProductSN(GetProductSN()) + ".licence";
                    _licenseCodeFile = Path.Combine(dir, name);
                }
                return _licenseCodeFile;
            }
        }

        private string AdminLicenseCodePath
        {
            get
            {
                if (string.IsNullOrEmpty(_adminLicenseCodeFile))
                {
                    var dir = Environment.ExpandEnvironmentVariables(@"%public%\Documents\Welvivio\Config\");
                    // Uses the fixed SN 34, which FormatProductSN turns into the file name
                    // "3400.licence".
                    var name = FormatProductSN(34u) + ".licence";
                    _adminLicenseCodeFile = Path.Combine(dir, name);
                }
                return _adminLicenseCodeFile;
            }
        }
        #endregion
    }
}
