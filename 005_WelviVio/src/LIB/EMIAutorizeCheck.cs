/*
 * Decides whether a licensed module may run, and only the MEI or MEIPRO product can ever pass.
 * When the software type is 1, it asks a native authorization library for a status code for the
 * module and turns -1, 0 and 1 into prompts or a pass. For other software types it relies on the
 * encryption library's license flag and offers a fresh check. Failures are shown in message boxes
 * and end as false rather than as exceptions.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using WelviVio.Public.Encrypt;

namespace WelviVio.LIB;

public class EMIAutorizeCheck
{
    /// <summary>
    /// The native exports are bound by ordinal, so only the ordinals must match the library, not
    /// the method names.
    /// </summary>
    [DllImport("HyAuthPro.dll", EntryPoint = "#1", CharSet = CharSet.Auto)]
    public static extern int Usable(IntPtr hParent, uint id); //check the Product whether is usable.
    [DllImport("HyAuthPro.dll", EntryPoint = "#2", CharSet = CharSet.Auto)]
    public static extern int UserInfo(IntPtr hParent);
    [DllImport("HyAuthPro.dll", EntryPoint = "#3", CharSet = CharSet.Auto)]
    public static extern void UnLoad();
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsEmiAuthorizeOk(EMIModuleType prodId)
    {
        // Any other product is refused by the final return.
        if ((Product.IsMEI() || Product.IsMEIPRO()))
        {
            if (Product.GetSoftWareType() == 1)
            {
                // The status is -1, 0 or 1, and any other value falls through to false. -1 also
                // comes back when the native call throws.
                int iFlg = EmiAuthorizedOk(prodId);
                if (-1 == iFlg)
                {
                    try
                    {
                        string year = DateTime.Now.Year.ToString();
                        string month = DateTime.Now.Month.ToString();
                        if (int.Parse(year) > 2020)
                        {
                            if (int.Parse(month) > 7)
                            {
                                // Only OK opens the product page, and only when the URL has more
                                // than one character. Either way the method returns false.
                                if (MessageBox.Show("使用正式版软件前，请产品\"授权管理\",激活(如不需要试用，已激活，请重启AutoCAD)", "提示信息", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                                {
                                    string url = Product.GetHYEDDPROPageURL();
                                    if (url != null && url.Length > 1)
                                    {
                                        Process.Start(url);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A failure while reading the date or starting the page still yields false
                        // instead of propagating.
                        return false;
                    }
                    return false;
                }
                else if (0 == iFlg)
                {
                    MessageBoxResult key = MessageBox.Show("使用正式版软件前，请先激活（正式版，不用注册码，可以免费试用30天）", "提示信息", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (MessageBoxResult.OK == key)
                    {
                        // The host process's main window handle becomes the parent of the native
                        // dialog, and it is zero if the process has no main window.
                        IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
                        UserInfo(hWnd);// 注册  用户 管理 界面
                    }
                    return false;
                }
                else if (1 == iFlg)
                {
                    return true;
                }
            }
            else
            {
                // Software types other than 1 skip the native library and use the managed license
                // state.
                if (IsBitAnLicenseOk(prodId))
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// 试用版检查
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsEMITrialVer()
    {
        // This applies the same product and type test as IsEmiAuthorizeOk but makes no native
        // call.
        if (Product.IsMEI() || Product.IsMEIPRO())
        {
            if (Product.GetSoftWareType() == 1)
            {
                return true;
            }
        }
        return false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int EmiAuthorizedOk(EMIModuleType e)
    {
        try
        {
            IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
            // The enum value is passed as the module id.
            return Usable(hWnd, (uint)e);
        }
        catch (System.Exception ex1)
        {
            // Any exception, such as the library failing to load, is shown and then mapped to -1,
            // so the caller takes its -1 branch.
            MessageBox.Show(ex1.Message.ToString());
            return -1;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsBitAnLicenseOk(EMIModuleType moduleType)
    {
        //判断授权模块是否有效
        bool istrue = WelviVio.Public.Encrypt.Program.LicenseValide;
        // Only an invalid cached flag leads to a prompt. Cancel keeps false, while OK runs a new
        // check whose result replaces the flag.
        if (!istrue)
        {
            if (MessageBox.Show("注册失效，请联系技术支持。", "提示信息", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                istrue = WelviVio.Public.Encrypt.Program.CheckLicenseNow();
                if (!istrue)
                {
                    MessageBox.Show("'软件没有授权或授权失效，请联系供应商,启动软件授权管理，自助服务，激活软件。.'", "提示信息", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        return istrue;
    }
}
