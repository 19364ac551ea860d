/*
 * Copies user-chosen elements from the active floor plan to other floor plans, after making sure
 * the document has a saved path for the selection-set file. Copy drives everything: it reloads
 * saved selection sets, runs the type form (which may loop through picking new sets), saves the
 * sets back, sorts the chosen elements into the lists of a ClassificationBatchConverterData, and
 * asks for target floor plans. Each target plan then gets two passes: AutoCopyEntitiesManager
 * copies the general element lists, and ManualCopyEntitiesManager re-places the hosted family
 * instances. The field selectTypeList, filled by InitData, decides both which elements are
 * classified and which category flags reach the automatic copier.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BraleZa;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Transfer.CommonUnit;
using Transfer.Utils;

namespace Transfer.CrossFloor
{
	public class CrossFloorCopyManager
	{
		/// <summary>
		/// Document, active view and the selection-set manager's path and view id are all taken
		/// once, here, so the plan that is active at construction is the copy source for the whole
		/// run.
		/// </summary>
		public CrossFloorCopyManager(ExternalCommandData cmdData)
		{
			this.commandData = cmdData;
			this.currentDoc = this.commandData.Application.ActiveUIDocument.Document;
			this.currentView = this.commandData.Application.ActiveUIDocument.ActiveView;
			this.converterData = new ClassificationBatchConverterData(this.currentDoc);
			this.selectTypeList = new List<ComponentType>();
			string prevDocFilePath = this.commandData.Application.ActiveUIDocument.Document.PathName;
			ElementId prevViewId = this.commandData.Application.ActiveUIDocument.ActiveView.Id;
			this.selectionSetManager = new SelectionSetManager(prevDocFilePath, prevViewId);
		}

		/// <summary>
		/// Returns Failed as soon as the save prompt, the type form, picking or classification is
		/// refused or fails; otherwise copies to every chosen plan and returns Succeeded. The msg
		/// argument is never written.
		/// </summary>
		public Autodesk.Revit.UI.Result Copy(ref string msg)
		{
			string message = "";
			// The selection-set manager needs a file path, so an unsaved document must first be
			// saved through SetPathForFile.
			if (this.selectionSetManager.FileIsNotSaved())
			{
				if (!this.SetPathForFile())
				{
					return Autodesk.Revit.UI.Result.Failed;
				}
			}
			List<Element> selectedElList;
			List<ViewPlan> viewPlanList;
			// If the floor-plan selection is cancelled, the whole sequence restarts: sets are read
			// from file again and the type form reopens, so the user can change the choice before
			// picking floors.
			do
			{
				this.selectionSetManager.ReadInfoFromFile(this.currentDoc);
				selectedElList = new List<Element>();
				if (!this.InitData(ref selectedElList, ref message))
				{
					return Autodesk.Revit.UI.Result.Failed;
				}
				this.selectionSetManager.WriteInfoToFile();
				// A fresh converter each pass keeps elements classified in an earlier pass from
				// piling up in the lists.
				this.converterData = new ClassificationBatchConverterData(this.currentDoc);
				if (!this.ClassifyElements(selectedElList, ref message))
				{
					return Autodesk.Revit.UI.Result.Failed;
				}
				viewPlanList = new List<ViewPlan>();
			}
			while (!this.GetAllViewPlans(ref viewPlanList));
			List<List<ElementId>> generalElementsList = new List<List<ElementId>>();
			// Gathered once after the loop and reused unchanged for every target plan.
			this.converterData.GetGeneralElementsIdList(ref generalElementsList);
			foreach (Autodesk.Revit.DB.View item in viewPlanList)
			{
				// Only a vertical shift by the level difference, e.g. source level at 0.0 and
				// target at 10.5 give a translation of (0, 0, 10.5) in the document's internal
				// units.
				Transform transform = Assist.RevitVersionFuncs.CreateTranslation(new XYZ(0.0, 0.0, item.GenLevel.Elevation - this.currentView.GenLevel.Elevation));
				Transfer.CrossDocument.AutoCopyEntitiesManager autoCopyEntitiesManager = new Transfer.CrossDocument.AutoCopyEntitiesManager(this.commandData);
				// The three flags come from category names in selectTypeList, not from the
				// elements, so a category that was selected in the form still sets its flag even
				// when no element of it was picked.
				bool hasColumns = this.canCopyCurrentComponent("建筑柱") || this.canCopyCurrentComponent("结构柱");
				bool hasStructuralFraming = this.canCopyCurrentComponent("结构楼板") || this.canCopyCurrentComponent("结构框架");
				bool hasComponents = this.canCopyCurrentComponent("常规模型") || this.canCopyCurrentComponent("卫浴装置") || this.canCopyCurrentComponent("电缆桥架配件") || this.canCopyCurrentComponent("机械设备");
				// The automatic copier is given the target plan and the identity transform, while
				// the manual copier below is given the level translation.
				autoCopyEntitiesManager.Copy(item, Transform.Identity, generalElementsList, hasColumns, hasStructuralFraming, hasComponents);
				// A new manual copier per plan, since its target view and transform are fixed in
				// its constructor.
				ManualCopyEntitiesManager manualCopyEntitiesManager = new ManualCopyEntitiesManager(this.commandData, item, transform);
				manualCopyEntitiesManager.Copy(this.converterData.AttachedToWallOfFamilyInstances, this.converterData.AttachedToCeilingOfFamilyInstances, this.converterData.AttachedToSurfaceOfFamilyInstances);
			}
			return Autodesk.Revit.UI.Result.Succeeded;
		}

		/// <summary>
		/// False when FloorSelectManager reports that no plans were chosen, which makes Copy start
		/// over.
		/// </summary>
		private bool GetAllViewPlans(ref List<ViewPlan> viewPlanList)
		{
			if (!FloorSelectManager.SelectFloorViewPlans(this.currentDoc, ref viewPlanList, null))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only elements whose type and category pair is in selectTypeList are sorted. The check
		/// uses the exact runtime type, so only plain FamilyInstance objects take the first branch.
		/// Any exception abandons the whole batch and returns false, leaving the lists partly
		/// filled.
		/// </summary>
		private bool ClassifyElements(List<Element> selectedElementList, ref string message)
		{
			bool result;
			try
			{
				for (int i = 0; i < selectedElementList.Count; i++)
				{
					Element selectedGeneralElement = selectedElementList[i];
					if (CheckElementSelectTypeByList(selectedGeneralElement))
					{
						if (selectedGeneralElement.GetType() == typeof(FamilyInstance))
						{
							FamilyInstance familyIns = selectedGeneralElement as FamilyInstance;
							// Instances in these two category ids go to DoorsWindowsId, but only
							// when no selected type has m_Type equal to the string that
							// CheckForColumns looks for.
							if (familyIns.Category.Id.IntegerValue == -2000023 || familyIns.Category.Id.IntegerValue == -2000014)
							{
								if (!this.CheckForColumns())
								{
									this.converterData.DoorsWindowsId.Add(selectedGeneralElement.Id);
								}
							}
							else
							{
								// The family's placement-type value picks the list: 1, 3 and 5 go
								// to the wall, ceiling and surface lists handled by
								// ManualCopyEntitiesManager, and 0 or any other value goes to the
								// general ids. When the parameter is missing the instance goes
								// into no list at all.
								Parameter parasiticEntParameter = familyIns.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_BASED_PLACEMENT_TYPE);
								if (parasiticEntParameter != null)
								{
									int hostType = parasiticEntParameter.AsInteger();
									if (hostType == 0)
									{
										this.converterData.GeneralFamilyInstancesId.Add(selectedGeneralElement.Id);
									}
									else if (hostType == 1)
									{
										this.converterData.AttachedToWallOfFamilyInstances.Add(familyIns);
									}
									else if (hostType == 3)
									{
										this.converterData.AttachedToCeilingOfFamilyInstances.Add(familyIns);
									}
									else if (hostType == 5)
									{
										this.converterData.AttachedToSurfaceOfFamilyInstances.Add(familyIns);
									}
									else
									{
										this.converterData.GeneralFamilyInstancesId.Add(selectedGeneralElement.Id);
									}
								}
							}
						}
						else
						{
							// The bool result is ignored, so a type that matches no branch is
							// simply left out of the copy.
							this.ClassificationElements(selectedGeneralElement);
						}
					}
				}
			}
			catch (Exception)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		/// <summary>
		/// Matches the exact runtime type, so subclasses of the listed classes fall through. Rooms,
		/// spaces, zones and areas share one list, as do the four tag kinds. Returns false only for
		/// a type that matches none of the branches.
		/// </summary>
		private bool ClassificationElements(Element selectedGeneralElement)
		{
			Type elementType = selectedGeneralElement.GetType();
			if (elementType == typeof(Railing))
			{
				this.converterData.RailingGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Stairs))
			{
				this.converterData.StairsGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Autodesk.Revit.DB.Dimension))
			{
				this.converterData.DimensionsId.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Group))
			{
				this.converterData.GroupGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(RevitLinkInstance))
			{
				this.converterData.RevitLinkInstanceGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Opening))
			{
				this.converterData.OpeningGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(TextNote))
			{
				this.converterData.TextNoteGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Wall))
			{
				this.converterData.WallGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Ceiling))
			{
				this.converterData.CeilingGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Floor))
			{
				this.converterData.FloorGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Room) || elementType == typeof(Space) || elementType == typeof(Zone) || elementType == typeof(Area))
			{
				this.converterData.RoomsSpacesZonesAreasId.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(RoomTag) || elementType == typeof(SpaceTag) || elementType == typeof(AreaTag) || elementType == typeof(IndependentTag))
			{
				this.converterData.TagId.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Autodesk.Revit.DB.Plumbing.Pipe))
			{
				this.converterData.PipeGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(FlexPipe))
			{
				this.converterData.FlexPipeGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Autodesk.Revit.DB.Mechanical.Duct))
			{
				this.converterData.DuctGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(FlexDuct))
			{
				this.converterData.FlexDuctGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(CableTray))
			{
				this.converterData.CableTrayGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else if (elementType == typeof(Conduit))
			{
				this.converterData.ConduitGeneralElementsIdList.Add(selectedGeneralElement.Id);
			}
			else
			{
				if (elementType != typeof(Wire))
				{
					return false;
				}
				this.converterData.WiresList.Add(selectedGeneralElement.Id);
			}
			return true;
		}

		/// <summary>
		/// True when any selected type has m_Type equal to the given string, compared ordinally
		/// through CompareTo.
		/// </summary>
		private bool CheckForColumns()
		{
			foreach (ComponentType component in this.selectTypeList)
			{
				if (component.m_Type.CompareTo("结构柱") == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only if the user says Yes and picks a file. An existing file at that path is
		/// overwritten, and the selection-set manager is pointed at the new path so later reads and
		/// writes use it.
		/// </summary>
		private bool SetPathForFile()
		{
			DialogResult result = MessageBox.Show("当前文档未保存，需要保存现已文档才能继续运行该功能。是否保存当前文档！", "保存文档", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			if (DialogResult.Yes == result)
			{
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = "revit files (*.rvt)|*.rvt|All files (*.*)|*.*";
				saveDialog.RestoreDirectory = true;
				saveDialog.FilterIndex = 1;
				if (saveDialog.ShowDialog() == DialogResult.OK)
				{
					string filePath = saveDialog.FileName;
					SaveAsOptions options = new SaveAsOptions();
					options.OverwriteExistingFile = true;
					RevitVersionFuncs.SaveAs(this.commandData.Application.ActiveUIDocument.Document, filePath, options);
					this.selectionSetManager.SetDocumentPathName(filePath);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reopens the type form until it closes with OK and without asking to pick elements. Each
		/// pick request adds a new selection set to the manager and then shows the form again.
		/// Cancel, or an exception while picking, returns false.
		/// </summary>
		private bool InitData(ref List<Element> elements, ref string message)
		{
			TransformTypeForm form = null;
			for (;;)
			{
				form = new TransformTypeForm(this.commandData, this.selectionSetManager);
				if (form.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				if (!form.DialogResultIsSelecteElement)
				{
					break;
				}
				try
				{
					List<Element> elList = new List<Element>();
					if (this.SelelctElements(ref elList, ref message))
					{
						List<ComponentType> componentTypes = this.GetTypeList(elList);
						List<ElementId> ids = new List<ElementId>();
						foreach (Element element in elList)
						{
							ids.Add(element.Id);
						}
						// Every set made here is named "Temp Name"; it holds the picked ids and
						// their distinct type and category pairs.
						SelectionSet selectionSet = new SelectionSet("Temp Name", ids, componentTypes);
						this.selectionSetManager.AddSelectionSet(selectionSet);
					}
				}
				catch (Exception)
				{
					return false;
				}
			}
			// The final elements, type list and tolerance come from the last form shown, the one
			// closed without a pick request.
			elements = form.SelectElements();
			this.selectTypeList = form.SelectedTypeList();
			this.tolerance = form.Tolerance();
			return true;
		}

		/// <summary>
		/// Adds picked elements to the list passed in and returns true. Cancelling PickObjects
		/// throws, which rolls the transaction back and returns false.
		/// </summary>
		private bool SelelctElements(ref List<Element> elements, ref string message)
		{
			Transaction trans = null;
			Autodesk.Revit.DB.Document doc = this.commandData.Application.ActiveUIDocument.Document;
			double elevation = this.currentView.GenLevel.Elevation;
			trans = new Transaction(doc);
			trans.Start("elements");
			try
			{
				IList<Reference> elementRefList = this.commandData.Application.ActiveUIDocument.Selection.PickObjects(ObjectType.Element);
				for (int i = 0; i < elementRefList.Count; i++)
				{
					Element selectedElement = doc.GetElement(elementRefList[i]);
					// Tags of the four kinds are always kept. A Group is kept only if its category
					// id is the one tested here, and every other element is kept.
					if (!(selectedElement.GetType() == typeof(RoomTag)) && !(selectedElement.GetType() == typeof(SpaceTag)) && !(selectedElement.GetType() == typeof(AreaTag)) && !(selectedElement.GetType() == typeof(IndependentTag)))
					{
						if (selectedElement.Category.Id.IntegerValue == -2000260)
						{
							elements.Add(selectedElement);
						}
						else if (!(selectedElement.GetType() == typeof(Group)))
						{
							elements.Add(selectedElement);
						}
					}
					else
					{
						elements.Add(selectedElement);
					}
				}
			}
			catch (Exception)
			{
				if (trans != null && trans.HasStarted() && !trans.HasEnded())
				{
					trans.RollBack();
				}
				return false;
			}
			trans.Commit();
			return true;
		}

		/// <summary>
		/// Keeps one ComponentType per distinct type and category pair, in order of first
		/// appearance; e.g. three walls of one category and one floor give two entries.
		/// </summary>
		private List<ComponentType> GetTypeList(List<Element> elements)
		{
			List<ComponentType> typeList = new List<ComponentType>();
			foreach (Element element in elements)
			{
				ComponentType type = new ComponentType(element.GetType().Name, element.Category.Name);
				int index = typeList.FindIndex((ComponentType a) => a.IsEquals(type));
				if (index < 0)
				{
					typeList.Add(type);
				}
			}
			return typeList;
		}

		/// <summary>
		/// True when the element's runtime type name and category name match an entry of
		/// selectTypeList under IsEquals.
		/// </summary>
		private bool CheckElementSelectTypeByList(Element element)
		{
			ComponentType type = new ComponentType(element.GetType().Name, element.Category.Name);
			int index = this.selectTypeList.FindIndex((ComponentType a) => a.IsEquals(type));
			if (index < 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Matches on category name alone, ignoring the type part of each entry.
		/// </summary>
		private bool canCopyCurrentComponent(string name)
		{
			int index = this.selectTypeList.FindIndex((ComponentType a) => a.m_Category.CompareTo(name) == 0);
			if (index < 0)
			{
				return false;
			}
			return true;
		}
		private ExternalCommandData commandData;
		private Autodesk.Revit.DB.Document currentDoc;
		private Autodesk.Revit.DB.View currentView;
		/// <summary>
		/// Taken from the form in InitData.
		/// </summary>
		private double tolerance;
		private ClassificationBatchConverterData converterData;
		/// <summary>
		/// Filled by InitData; empty until then, so classification and the copy flags depend on
		/// InitData running first.
		/// </summary>
		private List<ComponentType> selectTypeList;
		private SelectionSetManager selectionSetManager;
	}
}
