 
 
using SeltaZo;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.Public;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Runtime;

namespace BraleTec.Properties
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"),
		System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceCache
		{
			get
			{
				if ((object.ReferenceEquals(resourceMan, null)))
				{
					resourceMan = new System.Resources.ResourceManager("BraleTec.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static System.Drawing.Bitmap GetBitmapResourceA()
		{
			return ((System.Drawing.Bitmap)(ResourceCache.GetObject("选择数据源", resourceCulture)));
		}

		internal static System.Drawing.Bitmap 直接指定
		{
			get
			{
				return ((System.Drawing.Bitmap)(ResourceCache.GetObject("直接指定", resourceCulture)));
			}
		}
	}
}
