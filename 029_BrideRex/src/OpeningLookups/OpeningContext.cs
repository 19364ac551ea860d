/*
 * Bundles into one mutable object the lookup tables and lists that track HostElementLink entries
 * during opening work. The constructor creates every collection empty, so callers can add to them
 * at once without null checks.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using View = Autodesk.Revit.DB.View;
using WelviVio.LIB;
using System.Runtime.CompilerServices;
using ElementModels;
using BrideRex;
namespace OpeningLookups
{
	internal class OpeningContext
	{
		/// <summary>
		/// HostElementLink defines no Equals or GetHashCode, so both dictionaries keyed by it match
		/// by object identity: two separate links to the same element are different keys.
		/// </summary>
		public Dictionary<HostElementLink, int> ElementCounts;

		public Dictionary<HostElementLink, int> ElementIndices;

		public Dictionary<FamilyInstance, HostElementLink> ModelByInstance;

		public Dictionary<FamilyInstance, HostElementLink> ModelByInstanceCache;

		public List<HostElementLink> PendingModels;

		public List<HostElementLink> SelectedModels;

		public List<HostElementLink> OpeningModels;

		public List<HostElementLink> HandledModels;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public OpeningContext()
		{
			ElementCounts = new Dictionary<HostElementLink, int>();
			ElementIndices = new Dictionary<HostElementLink, int>();
			ModelByInstance = new Dictionary<FamilyInstance, HostElementLink>();
			ModelByInstanceCache = new Dictionary<FamilyInstance, HostElementLink>();
			PendingModels = new List<HostElementLink>();
			SelectedModels = new List<HostElementLink>();
			OpeningModels = new List<HostElementLink>();
			HandledModels = new List<HostElementLink>();
		}
	}
}
