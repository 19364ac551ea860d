namespace WelviVio.Public.Properties
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceMgr
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("WelviVio.Public.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap GetFirstBitmap()
        {
            object obj = ResourceMgr.GetObject(global::Resources.StringTable.T063qb92gt(2356), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }

        internal static System.Drawing.Bitmap GetSecondBitmap()
        {
            object obj = ResourceMgr.GetObject(global::Resources.StringTable.T063qb92gt(2372), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }

        internal static System.Drawing.Bitmap GetThirdBitmap()
        {
            object obj = ResourceMgr.GetObject(global::Resources.StringTable.T063qb92gt(2392), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
    }
}
