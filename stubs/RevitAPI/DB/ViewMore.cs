// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB views, continued): crop boxes, display styles, duplication,
// 3D view locks and section boxes, sheets and viewports, assembly views, and image export. Views live in the document;
// drawing and rendering are Revit's, so an exported image is a blank picture of the asked size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class View
	{
		private BoundingBoxXYZ cropBox;

		/// <summary>The crop box in the view's own coordinates (default: 100 ft square around the view origin); a copy is handed out.</summary>
		public BoundingBoxXYZ CropBox
		{
			get
			{
				BoundingBoxXYZ box = cropBox ?? new BoundingBoxXYZ { Min = new XYZ(-50, -50, -50), Max = new XYZ(50, 50, 50), Transform = ViewFrame() };
				return new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = new Transform(box.Transform), Enabled = box.Enabled };
			}
			set => cropBox = value;
		}

		private Transform ViewFrame()
		{
			Transform frame = Transform.Identity;
			frame.Origin = Origin;
			frame.BasisX = RightDirection;
			frame.BasisY = UpDirection;
			frame.BasisZ = ViewDirection;
			return frame;
		}

		/// <summary>The crop region projected on the view plane, in the view's coordinates.</summary>
		public BoundingBoxUV Outline
		{
			get
			{
				BoundingBoxXYZ box = CropBox;
				return new BoundingBoxUV(box.Min.X, box.Min.Y, box.Max.X, box.Max.Y);
			}
		}

		public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.HLR;

		/// <summary>Views that go on paper: not templates, schedules' internal views or the project browser.</summary>
		public bool CanBePrinted => !IsTemplate && ViewType != ViewType.ProjectBrowser;

		public bool CanViewBeDuplicated(ViewDuplicateOption duplicateOption) => !IsTemplate && !(this is ViewSheet && duplicateOption == ViewDuplicateOption.AsDependent);

		/// <summary>A new view of the same kind and settings; a dependent view also gets a copy of the view's own annotation.</summary>
		public ElementId Duplicate(ViewDuplicateOption duplicateOption)
		{
			if (!CanViewBeDuplicated(duplicateOption)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The view cannot be duplicated.");
			View copy = (View)Activator.CreateInstance(GetType(), true);
			copy.ViewType = ViewType;
			copy.Scale = Scale;
			copy.DetailLevel = DetailLevel;
			copy.DisplayStyle = DisplayStyle;
			copy.Origin = Origin;
			copy.ViewDirection = ViewDirection;
			copy.RightDirection = RightDirection;
			copy.UpDirection = UpDirection;
			copy.LevelId = LevelId;
			copy.typeId = typeId;
			copy.Category = Category;
			copy.cropBox = cropBox;
			document.AddElement(copy);
			string name = Name + " Copy 1";
			for (int i = 2; document.AllElements().OfType<View>().Any(v => v.Name == name); i++) name = Name + " Copy " + i;
			copy.Name = name;
			// Revit copies a view's own annotation only for WithDetailing, which this enum lacks,
			// and a dependent view shares its parent's annotation rather than copying it. This
			// stub copies every element the view owns into the dependent view.
			if (duplicateOption != ViewDuplicateOption.Duplicate)
			{
				foreach (Element detail in document.AllElements().Where(e => e.OwnerViewId == Id).ToList()) detail.CopyInto(document).OwnerViewId = copy.Id;
			}
			return copy.Id;
		}
	}

	public partial class View3D
	{
		private BoundingBoxXYZ sectionBox;

		public bool IsLocked { get; private set; }
		public bool IsSectionBoxActive { get; set; }

		/// <summary>The section box set last (the model's extent of 100 ft around the origin when none was set).</summary>
		public BoundingBoxXYZ GetSectionBox() => sectionBox ?? new BoundingBoxXYZ { Min = new XYZ(-50, -50, -50), Max = new XYZ(50, 50, 50) };

		public bool CanModifyDetailLevel() => !IsTemplate;
		public bool CanModifyDisplayStyle() => !IsTemplate;

		/// <summary>Temporary hiding lasts until the view is reset; the stand-in hides the categories' elements.</summary>
		public void HideCategoriesTemporary(ICollection<ElementId> elementIds)
		{
			// Revit's temporary hide covers the whole category, including elements placed later,
			// and is undone by resetting the view. Here only the elements present now are added to
			// the same set HideElements uses, so UnhideElements undoes it.
			foreach (Element element in document.AllElements().Where(e => e.Category != null && elementIds.Contains(e.Category.Id))) hiddenIds.Add(element.Id);
		}
	}

	public partial class ViewPlan
	{
		/// <summary>The area scheme of an area plan (the document's first; one is made when there is none).</summary>
		public AreaScheme AreaScheme
		{
			get
			{
				if (ViewType != ViewType.AreaPlan) return null;
				AreaScheme scheme = document.AllElements().OfType<AreaScheme>().FirstOrDefault();
				if (scheme == null)
				{
					scheme = new AreaScheme { Name = "Gross Building" };
					document.AddElement(scheme);
				}
				return scheme;
			}
		}
	}

	public partial class AreaScheme : Element
	{
	}

	public partial class ViewSheet
	{
		public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
		{
			ViewSheet sheet = new ViewSheet { ViewType = ViewType.DrawingSheet, Category = Category.Of(BuiltInCategory.OST_Sheets), Scale = 1 };
			document.AddElement(sheet);
			int number = document.AllElements().OfType<ViewSheet>().Count();
			sheet.SheetNumber = "A" + number.ToString("000");
			sheet.Name = "Unnamed";
			if (titleBlockTypeId != null && document.GetElement(titleBlockTypeId) is FamilySymbol titleBlock)
			{
				document.Create.NewFamilyInstance(XYZ.Zero, titleBlock, sheet);
			}
			return sheet;
		}

		public string SheetNumber
		{
			get => get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString() ?? string.Empty;
			// Revit throws when another sheet already uses the number; this stub sets any value,
			// duplicates included.
			set => get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(value);
		}

		public ISet<ElementId> GetAllViewports() => new HashSet<ElementId>(document.AllElements().OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id));

		public bool DeleteViewport(Viewport viewport)
		{
			if (viewport == null || viewport.SheetId != Id) return false;
			document.Delete(viewport.Id);
			return true;
		}
	}

	/// <summary>A view placed on a sheet; its box is the view's outline scaled to paper around the centre.</summary>
	public partial class Viewport
	{
		private XYZ boxCenter;

		internal ElementId SheetId { get; private set; } = ElementId.InvalidElementId;
		public ElementId ViewId { get; private set; } = ElementId.InvalidElementId;

		public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
		{
			if (document.AllElements().OfType<Viewport>().Any(v => v.ViewId == viewId)) throw new Autodesk.Revit.Exceptions.ArgumentException("The view is already placed on a sheet.");
			Viewport viewport = new Viewport { SheetId = viewSheetId, ViewId = viewId, boxCenter = point, OwnerViewId = viewSheetId, Category = Category.Of(BuiltInCategory.OST_Viewports) };
			document.AddElement(viewport);
			return viewport;
		}

		public void SetBoxCenter(XYZ newCenterPoint) => boxCenter = newCenterPoint;

		public Outline GetBoxOutline()
		{
			View view = document.GetElement(ViewId) as View;
			BoundingBoxUV outline = view?.Outline ?? new BoundingBoxUV();
			double scale = Math.Max(1, view?.Scale ?? 1);
			XYZ half = new XYZ((outline.Max.U - outline.Min.U) / scale / 2.0, (outline.Max.V - outline.Min.V) / scale / 2.0, 0.0);
			return new Outline(boxCenter.Subtract(half), boxCenter.Add(half));
		}
	}

	public partial class ViewSchedule : View
	{
	}

	public partial class AssemblyInstance
	{
		internal readonly List<ElementId> memberIds = new List<ElementId>();

		public string AssemblyTypeName
		{
			get => Name;
			set => Name = value;
		}

		/// <summary>Any category the members have can name an assembly.</summary>
		public static bool IsValidNamingCategory(Document document, ElementId namingCategoryId, ICollection<ElementId> assemblyMemberIds)
			=> assemblyMemberIds.Any(id => document.GetElement(id)?.Category?.Id == namingCategoryId);

		public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
		{
			if (!IsValidNamingCategory(document, namingCategoryId, assemblyMemberIds)) throw new Autodesk.Revit.Exceptions.ArgumentException("The naming category is not valid for these members.");
			AssemblyInstance assembly = new AssemblyInstance { Category = Category.Of(BuiltInCategory.OST_Assemblies) };
			assembly.memberIds.AddRange(assemblyMemberIds);
			document.AddElement(assembly);
			assembly.Name = "Assembly " + assembly.Id.IntegerValue;
			return assembly;
		}

		public bool AllowsAssemblyViewCreation() => memberIds.Count > 0;

	}

	public static partial class AssemblyViewUtils
	{
		/// <summary>A section looking at the assembly from the side named (elevations along the model axes).</summary>
		public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation viewOrientation)
		{
			XYZ direction;
			switch (viewOrientation)
			{
				case AssemblyDetailViewOrientation.ElevationTop: direction = XYZ.BasisZ; break;
				case AssemblyDetailViewOrientation.ElevationBottom: direction = XYZ.BasisZ.Negate(); break;
				case AssemblyDetailViewOrientation.ElevationLeft: direction = XYZ.BasisX.Negate(); break;
				case AssemblyDetailViewOrientation.ElevationRight: direction = XYZ.BasisX; break;
				case AssemblyDetailViewOrientation.ElevationBack: direction = XYZ.BasisY; break;
				case AssemblyDetailViewOrientation.ElevationFront: direction = XYZ.BasisY.Negate(); break;
				default: direction = XYZ.BasisZ; break;
			}
			XYZ up = Math.Abs(direction.Z) > 0.5 ? XYZ.BasisY : XYZ.BasisZ;
			ViewSection view = new ViewSection
			{
				ViewType = Math.Abs(direction.Z) > 0.5 ? ViewType.Detail : ViewType.Section,
				ViewDirection = direction,
				UpDirection = up,
				RightDirection = up.CrossProduct(direction),
				Category = Category.Of(BuiltInCategory.OST_Views)
			};
			document.AddElement(view);
			view.Name = (document.GetElement(assemblyInstanceId)?.Name ?? "Assembly") + " - " + viewOrientation;
			return view;
		}

		public static ViewSheet CreateSheet(Document document, ElementId assemblyInstanceId, ElementId titleBlockId)
		{
			ViewSheet sheet = ViewSheet.Create(document, titleBlockId);
			sheet.Name = document.GetElement(assemblyInstanceId)?.Name ?? sheet.Name;
			return sheet;
		}

		public static ViewSchedule CreateSingleCategorySchedule(Document document, ElementId assemblyInstanceId, ElementId scheduleCategoryId)
		{
			// scheduleCategoryId is ignored here, whereas Revit builds the schedule for that
			// category.
			ViewSchedule schedule = new ViewSchedule { ViewType = ViewType.Schedule, Category = Category.Of(BuiltInCategory.OST_Schedules) };
			document.AddElement(schedule);
			schedule.Name = (document.GetElement(assemblyInstanceId)?.Name ?? "Assembly") + " Schedule";
			return schedule;
		}
	}

	public partial class ImageImportOptions
	{
		public BoxPlacement Placement { get; set; } = BoxPlacement.Center;
		public XYZ RefPoint { get; set; } = XYZ.Zero;
	}

	public partial class ImageExportOptions
	{
		internal readonly List<ElementId> viewIds = new List<ElementId>();

		public ExportRange ExportRange { get; set; } = ExportRange.CurrentView;
		public string FilePath { get; set; } = string.Empty;
		public FitDirectionType FitDirection { get; set; } = FitDirectionType.Horizontal;
		public ImageFileType HLRandWFViewsFileType { get; set; } = ImageFileType.PNG;
		public ImageResolution ImageResolution { get; set; } = ImageResolution.DPI_72;
		public int PixelSize { get; set; } = 512;
		public bool ShouldCreateWebSite { get; set; }
		public string ViewName { get; set; } = string.Empty;
		public int Zoom { get; set; } = 50;
		public ZoomFitType ZoomType { get; set; } = ZoomFitType.Zoom;

		public void SetViewsAndSheets(IList<ElementId> viewsAndSheets)
		{
			viewIds.Clear();
			viewIds.AddRange(viewsAndSheets);
		}
	}

	public partial class Document
	{
		/// <summary>Rendering is Revit's: the image written is a blank (white) picture of the asked pixel size at FilePath.</summary>
		public void ExportImage(ImageExportOptions options)
		{
			// Only FilePath, the file type and PixelSize are read. ExportRange, the view list,
			// zoom, fit direction and resolution are ignored, so one square image is written.
			// Revit writes one file per exported view, named after the view and sized by PixelSize
			// along FitDirection.
			string extension = options.HLRandWFViewsFileType == ImageFileType.JPEGLossless ? ".jpg" : (options.HLRandWFViewsFileType == ImageFileType.BMP ? ".bmp" : ".png");
			string path = System.IO.Path.HasExtension(options.FilePath) ? options.FilePath : options.FilePath + extension;
			string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
			if (!System.IO.Directory.Exists(folder)) System.IO.Directory.CreateDirectory(folder);
			int size = Math.Max(1, options.PixelSize);
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(size, size))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap)) graphics.Clear(System.Drawing.Color.White);
				System.Drawing.Imaging.ImageFormat format = extension == ".jpg" ? System.Drawing.Imaging.ImageFormat.Jpeg : (extension == ".bmp" ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Png);
				bitmap.Save(path, format);
			}
		}
	}
}
