/*
 * Gathers the elements an opening-annotation pass works on, from the host document and its linked
 * models, limited to the plan view's vertical range, and stores them in the caller's
 * OpeningContext. CollectOpenings is the entry point: it stores the range list that every later
 * filter is built from, then fills each context collection. Equipment, groups and accessories go
 * into dictionaries that tag each HostElementLink with a small integer. Pipes, trays, ducts,
 * floors and framing go into lists. Named mechanical equipment is mapped to speciality equipment
 * found inside its box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using ElementModels;
using Geometry2;
using ValteNia;
using BrideRex;
using NorvaDor;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;
using WelviVio.LIB;
using ZalreNor.Math;
using OpeningLookups;
using ParameterNames;
using ResourceStrings;

namespace OpeningCollection
{
	internal class OpeningElementCollector
	{
		/// <summary>
		/// Set by CollectOpenings and read by every helper through SetViewRangeFilter, so no helper
		/// should be called before it.
		/// </summary>
		private List<double> viewRange;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CollectOpenings(Document doc, ViewPlan view, ref OpeningContext context, List<double> range)
		{
			viewRange = range;
			CollectEquipment(doc, view, ref context);
			CollectGroupsAndAccessories(doc, view, ref context);
			CollectPipes(doc, view, ref context);
			CollectCableTrays(doc, view, ref context);
			CollectDucts(doc, view, ref context);
			CollectHostedModels(doc, view, ref context.ModelByInstance, ResourceStrings.StringLookup.GetString(270));
			CollectHostedModels(doc, view, ref context.ModelByInstanceCache, ResourceStrings.StringLookup.GetString(528));
			// Floors and structural framing are collected only when this static form flag is on,
			// and both go into the same HandledModels list.
			if (OpeningViewDataSetForm.BChkBeamDimTop)
			{
				CollectElements(doc, view, BuiltInCategory.OST_Floors, ref context.HandledModels);
				CollectElements(doc, view, BuiltInCategory.OST_StructuralFraming, ref context.HandledModels);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectEquipment(Document doc, ViewPlan view, ref OpeningContext context)
		{
			// Each call tags its matches with a fixed index from 0 to 5; mechanical equipment is
			// queried twice, with different family names, under tags 0 and 4.
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_MechanicalEquipment, ParameterNameTables.SingleParameterName, 0);
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_ElectricalEquipment, ParameterNameTables.WallParameterNames, 1);
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_FireAlarmDevices, ParameterNameTables.ViewParameterNames, 2);
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_CommunicationDevices, ParameterNameTables.ExtraParameterNames, 3);
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_MechanicalEquipment, new string[1] { ResourceStrings.StringLookup.GetString(192) }, 4);
			CollectByCategory(doc, view, ref context.ElementCounts, BuiltInCategory.OST_DuctTerminal, new string[2]
			{
				ResourceStrings.StringLookup.GetString(204),
				ResourceStrings.StringLookup.GetString(534)
			}, 5);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectGroupsAndAccessories(Document doc, ViewPlan view, ref OpeningContext context)
		{
			// A null family-name list selects the Group path in CollectByCategory, so every model
			// group in range is tagged 0.
			CollectByCategory(doc, view, ref context.ElementIndices, BuiltInCategory.OST_IOSModelGroups, null, 0);
			CollectByCategory(doc, view, ref context.ElementIndices, BuiltInCategory.OST_PipeAccessory, new string[1] { ResourceStrings.StringLookup.GetString(544) }, 3);
			CollectByCategory(doc, view, ref context.ElementIndices, BuiltInCategory.OST_SpecialityEquipment, new string[1] { ResourceStrings.StringLookup.GetString(238) }, 4);
			CollectByCategory(doc, view, ref context.ElementIndices, BuiltInCategory.OST_DetailComponents, new string[1] { ResourceStrings.StringLookup.GetString(552) }, 5);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectPipes(Document doc, ViewPlan view, ref OpeningContext context)
		{
			CollectElements(doc, view, BuiltInCategory.OST_PipeCurves, ref context.SelectedModels);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectCableTrays(Document doc, ViewPlan view, ref OpeningContext context)
		{
			CollectElements(doc, view, BuiltInCategory.OST_CableTray, ref context.OpeningModels);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectDucts(Document doc, ViewPlan view, ref OpeningContext context)
		{
			CollectElements(doc, view, BuiltInCategory.OST_DuctCurves, ref context.PendingModels);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectHostedModels(Document doc, ViewPlan view, ref Dictionary<FamilyInstance, HostElementLink> models, string familyName)
		{
			List<FamilyInstance> instances = new List<FamilyInstance>();
			// Family names are matched as substrings, so several families can share one name
			// fragment.
			CollectFamilyInstances(doc, view, BuiltInCategory.OST_MechanicalEquipment, ref instances, familyName);
			foreach (FamilyInstance equipment in instances)
			{
				BoundingBoxXYZ box = equipment.get_BoundingBox(view);
				if (box == null)
				{
					continue;
				}
				// The box is lowered 100 mm at the bottom, so speciality equipment sitting just
				// under the equipment still intersects it.
				BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min - new XYZ(0.0, 0.0, NumbericTools.mmToFeet(100.0)), box.Max));
				FilteredElementCollectorLinkDocument elementCollectorLinkDocument = new FilteredElementCollectorLinkDocument(doc);
				elementCollectorLinkDocument.OfCategory(BuiltInCategory.OST_SpecialityEquipment).WherePass(boxFilter).WhereElementIsNotElementType();
				List<BaseLinkDocumentResultBean> linkedBeans = elementCollectorLinkDocument.ToBeans();
				foreach (BaseLinkDocumentResultBean bean in linkedBeans)
				{
					if (bean.UseElement is FamilyInstance familyInstance)
					{
						RevitLinkInstance useLinkeInstance = bean.UseLinkeInstance;
						HostElementLink link = new HostElementLink();
						// Only speciality equipment whose family name contains one of the two
						// fragments is linked to the equipment.
						if (familyInstance.Symbol.Family.Name.Contains(ResourceStrings.StringLookup.GetString(560)) || familyInstance.Symbol.Family.Name.Contains(ResourceStrings.StringLookup.GetString(568)))
						{
							link.HostElement = familyInstance;
							link.LinkInstance = useLinkeInstance;
							// The first match is kept if the same equipment instance matches
							// twice.
							if (!models.ContainsKey(equipment))
							{
								models.Add(equipment, link);
							}
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CollectByCategory(Document doc, ViewPlan view, ref Dictionary<HostElementLink, int> results, BuiltInCategory category, string[] familyNames, int index)
		{
			BoundingBoxIntersectsFilter rangeFilter = null;
			// The filter built from the view range is used in two ways below: its outline Z bounds
			// for the manual check, or as a collector limit.
			GeometryHelper.SetViewRangeFilter(view, viewRange, ref rangeFilter, true);
			Outline boundingBox = rangeFilter.GetBoundingBox();
			List<BaseLinkDocumentResultBean> beans = null;
			FilteredElementCollectorLinkDocument filteredElementCollectorLinkDocument = new FilteredElementCollectorLinkDocument(doc);
			try
			{
				// Groups (null names) and detail components get no collector limit; each element's
				// point is tested against the range's Z bounds instead.
				if (familyNames == null || familyNames.Contains(ResourceStrings.StringLookup.GetString(552)))
				{
					List<BaseLinkDocumentResultBean> inRangeBeans = new List<BaseLinkDocumentResultBean>();
					beans = ((familyNames == null) ? filteredElementCollectorLinkDocument.OfCategory(category).OfCalss(typeof(Group)).WhereElementIsNotElementType()
						.ToBeans() : filteredElementCollectorLinkDocument.OfCategory(category).WhereElementIsNotElementType().ToBeans());
					if (beans.Count < 0)
					{
						return false;
					}
					foreach (BaseLinkDocumentResultBean bean in beans)
					{
						if (bean.UseLinkeInstance == null)
						{
							XYZ point = GetElementPoint(bean.UseElement);
							// The test keeps min ≤ Z < max; with bounds 0 and 10 ft, a point at Z
							// = 0 is kept and one at Z = 10 is dropped.
							if (point != null && point.Z.LessThan(boundingBox.MaximumPoint.Z) && point.Z.Greaterthan_Or_Equal(boundingBox.MinimumPoint.Z))
							{
								inRangeBeans.Add(bean);
							}
						}
						else
						{
							Transform transform = bean.UseLinkeInstance.GetTransform();
							XYZ linkedPoint = GetElementPoint(bean.UseElement);
							if (linkedPoint != null)
							{
								// Linked elements report points in their own file's coordinates,
								// so the link transform brings them into host coordinates before
								// the Z test.
								linkedPoint = transform.OfPoint(linkedPoint);
								if (linkedPoint.Z.LessThan(boundingBox.MaximumPoint.Z) && linkedPoint.Z.Greaterthan_Or_Equal(boundingBox.MinimumPoint.Z))
								{
									inRangeBeans.Add(bean);
								}
							}
						}
					}
					beans = inRangeBeans;
				}
				else
				{
					filteredElementCollectorLinkDocument.AddViewLimit(rangeFilter);
					beans = filteredElementCollectorLinkDocument.OfCategory(category).WhereElementIsNotElementType().ToBeans();
				}
				foreach (BaseLinkDocumentResultBean bean in beans)
				{
					RevitLinkInstance useLinkeInstance = bean.UseLinkeInstance;
					Element useElement = bean.UseElement;
					HostElementLink key = new HostElementLink();
					key.HostElement = useElement;
					key.LinkInstance = useLinkeInstance;
					// Groups are added whatever the family names are, and elements that are
					// neither groups nor family instances are skipped.
					if (useElement is Group)
					{
						results.Add(key, index);
						continue;
					}
					if (!(useElement is FamilyInstance elem))
					{
						continue;
					}
					// With no name list, every family instance is tagged; otherwise, family names
					// are matched as case-sensitive substrings.
					if (familyNames == null)
					{
						results.Add(key, index);
						continue;
					}
					foreach (string familyName in familyNames)
					{
						if (elem.Symbol.Family.Name.Contains(familyName))
						{
							if (results != null && results.Count < 1)
							{
								results.Add(key, index);
							}
							if (!results.ContainsKey(key))
							{
								results.Add(key, index);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectElements(Document doc, ViewPlan view, BuiltInCategory category, ref List<HostElementLink> results)
		{
			BoundingBoxIntersectsFilter rangeFilter = null;
			GeometryHelper.SetViewRangeFilter(view, viewRange, ref rangeFilter, true);
			FilteredElementCollectorLinkDocument filteredElementCollectorLinkDocument = new FilteredElementCollectorLinkDocument(doc);
			// Here the view-range box limits the collector itself, rather than a per-point Z test.
			filteredElementCollectorLinkDocument.AddViewLimit(rangeFilter);
			List<BaseLinkDocumentResultBean> beans = filteredElementCollectorLinkDocument.OfCategory(category).WhereElementIsNotElementType().ToBeans();
			foreach (BaseLinkDocumentResultBean bean in beans)
			{
				Element useElement = bean.UseElement;
				RevitLinkInstance useLinkeInstance = bean.UseLinkeInstance;
				HostElementLink link = new HostElementLink();
				// Elements are appended without a duplicate check, so an element met by two calls
				// for the same list appears twice.
				if (useElement != null)
				{
					link.HostElement = useElement;
					link.LinkInstance = useLinkeInstance;
					results.Add(link);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectFamilyInstances(Document doc, ViewPlan view, BuiltInCategory category, ref List<FamilyInstance> results, string familyName)
		{
			BoundingBoxIntersectsFilter rangeFilter = null;
			GeometryHelper.SetViewRangeFilter(view, viewRange, ref rangeFilter, true);
			FilteredElementCollectorLinkDocument filteredElementCollectorLinkDocument = new FilteredElementCollectorLinkDocument(doc);
			filteredElementCollectorLinkDocument.AddViewLimit(rangeFilter);
			List<BaseLinkDocumentResultBean> beans = filteredElementCollectorLinkDocument.OfCategory(category).WhereElementIsNotElementType().ToBeans();
			foreach (BaseLinkDocumentResultBean bean in beans)
			{
				// Only the family instance is kept; the link instance it came from is not
				// recorded.
				if (bean.UseElement is FamilyInstance familyInstance && familyInstance.Symbol.Family.Name.Contains(familyName))
				{
					results.Add(familyInstance);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private XYZ GetElementPoint(Element element)
		{
			XYZ point = null;
			// A group's point is parsed from the max-point string stored in its data, not taken
			// from its geometry.
			if (element is Group group)
			{
				DrainBuryDataStruct drainData = new DrainBuryDataStruct();
				DrainBuryData.ReadDataFromDrain(ResourceStrings.StringLookup.GetString(354), group, ResourceStrings.StringLookup.GetString(430), out drainData);
				NorvaDor.DataSerializeDeserialize.StringToPoint(drainData.m_strMaxPoint, out point);
			}
			else
			{
				// Anything that is not a group is treated as a point-based family instance; any
				// other element gives null, and CollectByCategory skips it.
				point = ((element as FamilyInstance)?.Location as LocationPoint)?.Point;
			}
			return point;
		}
	}
}
