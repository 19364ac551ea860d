using System.Runtime.CompilerServices;
using System.Drawing;

namespace WelviVio.LIB;

public static partial class Resource
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Drawing.Image GetImage(string name)
    {
        return (System.Drawing.Image)global::WelviVio.LIB.Resources.ResourceManager.GetObject(name, global::WelviVio.LIB.Resources.Culture);
    }
    public static Icon WelviVioIcon
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.WelviVio;
        }
    }

    public static Icon DortelinIcon
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.Dortelin;
        }
    }

    public static string Company
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.WelviVioCompany;
        }
    }

    public static string MessageBoxTitle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.MessageBoxTitle;
        }
    }

    public static string WallDistance
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.ResourceManager.GetString("WallDistance", global::WelviVio.LIB.Resources.Culture);
        }
    }

    /// <summary>
    /// The config folder of this version below the start-up folder, as a resource string; the
    /// resources shipped hold none, so screens keep their files in the start-up folder.
    /// </summary>
    public static string AppConfigFolderVer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return global::WelviVio.LIB.Resources.ResourceManager.GetString("AppConfigFolderVer", global::WelviVio.LIB.Resources.Culture);
        }
    }
}
