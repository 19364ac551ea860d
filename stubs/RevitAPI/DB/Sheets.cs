// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB sheets, sections and image export): sheets and the viewports
// placed on them, section views, assembly views, and the options of an image export. Views live in the document.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class ViewSheet : View
	{
	}

	public partial class ViewSection : View
	{
	}

	public partial class Viewport : Element
	{
	}

	public enum DisplayStyle
	{
		Wireframe = 1,
		HLR = 2,
		Shading = 3,
		ShadingWithEdges = 4,
		Realistic = 6,
		FlatColors = 7,
		RealisticWithEdges = 8
	}

	public enum ViewDuplicateOption
	{
		Duplicate = 0,
		AsDependent = 2
	}

	public enum AssemblyDetailViewOrientation
	{
		ElevationTop = 0,
		ElevationBottom = 1,
		ElevationLeft = 2,
		ElevationRight = 3,
		ElevationFront = 4,
		ElevationBack = 5,
		DetailSectionA = 6,
		DetailSectionB = 7,
		HorizontalDetail = 8
	}

	public partial class ImageExportOptions
	{
	}

	public partial class ImageImportOptions
	{
	}

	public enum ImageResolution
	{
		DPI_72 = 0,
		DPI_300 = 2,
		DPI_600 = 3
	}

	public enum ImageFileType
	{
		BMP = 0,
		JPEGLossless = 1,
		PNG = 2
	}

	public enum ZoomFitType
	{
		FitToPage = 0,
		Zoom = 1
	}

	public enum FitDirectionType
	{
		Horizontal = 0
	}

	public enum ExportRange
	{
		CurrentView = 0,
		SetOfViews = 2
	}
}
