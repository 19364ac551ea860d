namespace WelviVio.LIB
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {
            ModuleProtection.ModuleInitializer.Initialize();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("WelviVio.LIB.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                resourceCulture = value;
            }
        }

        public static System.Drawing.Bitmap AddNew16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9208), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap AddNew32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9228), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap AddNew8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9248), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap AddNewItem16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9266), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap addons32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9294), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowDown16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9314), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowDown32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9340), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowDown8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9366), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowLeft16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9390), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowLeft32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9416), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowLeft8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9442), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowRight16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9466), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowRight32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9494), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowRight8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9522), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowUp16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9548), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowUp32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9570), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap ArrowUp8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9592), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchAll16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9612), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchAll161
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9638), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchAll32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9666), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchAll321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9692), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchLongest16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9720), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchLongest161
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9754), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchLongest32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9790), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchLongest321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9824), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMaxR16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9860), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMaxR161
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9888), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMaxR32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9918), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMaxR321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9946), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMinR16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(9976), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMinR161
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10004), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMinR32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10034), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BranchMinR321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10062), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap calculatecheck16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10092), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap calculatecheck32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10128), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap calculatedesign16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10164), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap calculatedesign32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10202), resourceCulture);
            }
        }

        public static System.Drawing.Icon Checked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Icon)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10240), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap close32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10258), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10276), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10310), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10342), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10376), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10408), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap controlpanel96
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10440), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap copy16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10472), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap copy32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10488), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap cut16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10504), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap cut32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10518), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap delete16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10532), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap delete32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10552), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap delete48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10572), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap delete8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10592), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap DWG16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10610), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap dwg32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10624), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap dwg48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10638), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap edit32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10652), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap error16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10668), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2003doc16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10686), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2003doc256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10718), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2003doc32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10752), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2003doc48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10784), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2007doc16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10816), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2007doc256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10848), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2007doc32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10882), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap excel2007doc48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10914), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap failedface16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10946), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap failedface32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(10974), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap fill16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11002), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap find32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11018), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap goto16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11034), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap GrayCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11050), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap GreenCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11072), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap help16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11096), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap help32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11112), resourceCulture);
            }
        }

        public static System.Drawing.Icon WelviVio
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Icon)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11128), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WelviVio16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11144), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WelviVio24
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11164), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WelviVio256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11184), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WelviVio32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11206), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WelviVio48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11226), resourceCulture);
            }
        }

        public static string WelviVioCompany
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Resources.ResourceManager.GetString(StringProtection.StringDecoder.Decode(11246), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap HYRegister
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11276), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap HYRegister1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11300), resourceCulture);
            }
        }

        public static System.Drawing.Icon Indeterminated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Icon)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11326), resourceCulture);
            }
        }

        public static System.Drawing.Icon Dortelin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Icon)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11358), resourceCulture);
            }
        }

        public static string MessageBoxTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Resources.ResourceManager.GetString(StringProtection.StringDecoder.Decode(11374), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap modify16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11408), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap modify32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11428), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Mouse8x8
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11448), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap New128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11468), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap New16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11484), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap New32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11498), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap New64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11512), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap newdocument16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11526), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap newdocument32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11556), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap NewItem13
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11586), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap notepad16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11608), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap notepad32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11630), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap open16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11652), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap open32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11668), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap optionpanel256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11684), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap options16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11716), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap pageblank16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11738), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap paste16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11764), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap paste32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11782), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap paste321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11800), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap prepare32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11820), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap printpreview32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11842), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap QuickModelGray
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11874), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap QuickModelGreen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11906), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11940), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(11974), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12006), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12040), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12072), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12104), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Revit2012MEP96
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12136), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap save16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12168), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap save32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12184), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap saveas16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12200), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap saveas32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12220), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap saveas321
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12240), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap select16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12262), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap style16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12282), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap stylechange32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12300), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap successface16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12330), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap textaligncenter16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12360), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap textalignjustify16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12398), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap textalignleft16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12438), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap textalignright16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12472), resourceCulture);
            }
        }

        public static System.Drawing.Icon UnChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Icon)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12508), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap waitingface16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12530), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap WhiteChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12560), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2003doc16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12588), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2003doc256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12618), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2003doc32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12650), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2003doc48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12680), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2007doc16
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12710), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2007doc256
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12740), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2007doc32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12772), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap word2007doc48
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12802), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap worddocument32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12832), resourceCulture);
            }
        }

        public static System.Drawing.Bitmap wordtemplate32
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(StringProtection.StringDecoder.Decode(12864), resourceCulture);
            }
        }
    }
}
