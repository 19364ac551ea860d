/*
 * Lets the user remove openings: the command checks the Opening module license, gathers the
 * schema-tagged opening elements on the active workset into OpeningData groups, and passes them to
 * a modal OpeningRemoveForm. Collection makes two passes, first over generic model instances and
 * then over Opening elements, and both feed one list. An element from either pass can therefore
 * join a group started by the other. A selection filter admits only schema-tagged elements whose
 * ids match keys of CmdOpeningDimension.GetOpenings().
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.LIB;
using ZalreNor.WinForm;
using SeltaZo.OpeningEX;
using AlriNo.ConfigForm;

namespace AlriNo.Cmd
{
	public class MassSelectionFilter : ISelectionFilter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AllowElement(Element element)
		{
			// Elements without the opening schema are rejected before the linear scan of the
			// dictionary keys.
			if (!OpeningXData.IsIncludeSchema(element))
			{
				return false;
			}
			using (Dictionary<Element, bool>.KeyCollection.Enumerator enumerator = CmdOpeningDimension.GetOpenings().Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Matching is by ElementId, so a different Element instance for the same model
					// element still passes.
					if (enumerator.Current.Id == element.Id)
					{
						return true;
					}
				}
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AllowReference(Reference reference, XYZ position)
		{
			// Rejecting every reference limits picking to whole elements.
			return false;
		}
	}

	[TransactionAttribute(TransactionMode.Manual)]
	[RegenerationAttribute(RegenerationOption.Manual)]
	public class CmdOpeningRemove : IExternalCommand
	{
		/// <summary>
		/// CollectOpenings keeps only elements whose workset equals this id.
		/// </summary>
		private WorksetId m_ActiveWorksetId;

		private Document m_Doc;

		private TransactionGroup m_TransGroup;

		private List<OpeningData> m_ListOpeningData;

		/// <summary>
		/// Static, so the main window handle is created on the first run and reused by later runs.
		/// </summary>
		public static ZalreNor.WinForm.WindowHandle m_HWndRevit;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitActiveWorksetId()
		{
			WorksetTable table = this.m_Doc.GetWorksetTable();
			this.m_ActiveWorksetId = table.GetActiveWorksetId();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private List<OpeningData> GetAllOpenings()
		{
			// Must run before either collector pass, because CollectOpenings compares each
			// element's workset with this id.
			this.InitActiveWorksetId();
			List<OpeningData> openings = new List<OpeningData>
			{

			};
			try
			{
				FilteredElementCollector genericModelCollector = new FilteredElementCollector(this.m_Doc);
				genericModelCollector.OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsNotElementType();
				this.CollectOpenings(genericModelCollector, ref openings);
				FilteredElementCollector openingCollector = new FilteredElementCollector(this.m_Doc);
				openingCollector.OfClass(typeof(Opening)).WhereElementIsNotElementType();
				this.CollectOpenings(openingCollector, ref openings);
			}
			catch (Exception)
			{
			}
			// If a collector throws, the openings found before the failure are still returned.
			return openings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectOpenings(FilteredElementCollector collector, ref List<OpeningData> listOpeningData)
		{
			using (IEnumerator<Element> enumerator = collector.GetEnumerator())
			{
				Element element;
				while (enumerator.MoveNext())
				{
					element = enumerator.Current;
					if (element.WorksetId == this.m_ActiveWorksetId && OpeningXData.IsIncludeSchema(element))
					{
						bool grouped = false;
						foreach (OpeningData openingData in listOpeningData)
						{
							// The first group whose Equals accepts the element takes it, so an
							// element never lands in two groups.
							if (openingData.Equals(element))
							{
								openingData.m_ListOpening3D.Add(element);
								grouped = true;
								break;
							}
						}
						if (!grouped)
						{
							// With no matching group, a new one is seeded from this element.
							OpeningData newOpeningData = new OpeningData();
							newOpeningData.OpeningDataIni(element);
							listOpeningData.Add(newOpeningData);
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
		{
			bool isAuthorized = false;
			if (Product.IsMEIPRO())
			{
				isAuthorized = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Opening);
			}
			else
			{
				isAuthorized = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Opening);
			}
			if (!isAuthorized)
			{
				return Result.Failed;
			}
			UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
			this.m_Doc = uiDoc.Document;
			try
			{
				if (m_HWndRevit == null)
				{
					m_HWndRevit = new ZalreNor.WinForm.WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
				}
				this.m_ListOpeningData = this.GetAllOpenings();
				// An empty list shows a message and returns Cancelled instead of opening the form.
				if (this.m_ListOpeningData.Count == 0)
				{
					BelbeTec.Show(StringResources.StringTable.Get(5652));
					return Result.Cancelled;
				}
				OpeningRemoveForm form = new OpeningRemoveForm(this.m_Doc, m_HWndRevit, this.m_ListOpeningData);
				form.ShowDialog();
			}
			catch
			{
			}
			// This is also reached when collection or the form throws, since the catch above
			// discards the exception.
			return Result.Succeeded;
		}
	}
}
