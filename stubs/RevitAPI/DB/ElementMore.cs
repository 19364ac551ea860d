// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB elements and document, continued): parameter look-up by name,
// phases, pinning, worksets, validity, units and their format options, and the option classes callers set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Element
	{
		/// <summary>All the element's parameters of that name.</summary>
		public IList<Parameter> GetParameters(string name)
		{
			List<Parameter> found = parameterList.Where(p => p.Definition.Name == name).ToList();
			foreach (Parameter parameter in found) RefreshComputed(parameter);
			return found;
		}

		/// <summary>Still in its document (not deleted).</summary>
		public bool IsValidObject => document != null && ReferenceEquals(document.GetElement(Id), this);

		public bool Pinned { get; set; }

		/// <summary>The stand-in's documents are not workshared: every element is in the one workset.</summary>
		public WorksetId WorksetId => WorksetId.Default;

		/// <summary>Phases are not modelled: every element is created in the phase with id -1 and that phase is valid.</summary>
		public ElementId CreatedPhaseId => ElementId.InvalidElementId;

		public bool IsPhaseCreatedValid(ElementId createdPhaseId) => true;

		/// <summary>Model elements and annotation can be hidden; types and views cannot.</summary>
		public bool CanBeHidden(View view) => !(this is ElementType) && !(this is View) && Category != null;

		/// <summary>The geometry object a reference picked on this element points at (its own geometry when the reference names none).</summary>
		public GeometryObject GetGeometryObjectFromReference(Reference reference)
		{
			if (reference?.GeometryObject != null) return reference.GeometryObject;
			return (Location as LocationCurve)?.Curve;
		}
	}

	public partial class Document
	{
		public void SetUnits(Units units) => this.units = units;

		public bool IsReadOnly => false;

		/// <summary>Closes the document, saving it first when asked and it has changes and a file (the stand-in holds nothing else open).</summary>
		public bool Close() => Close(true);

		public bool Close(bool saveModified)
		{
			if (saveModified && IsModified && !string.IsNullOrEmpty(PathName)) Save();
			Application?.openDocuments.Remove(this);
			return true;
		}

		public WorksetTable GetWorksetTable() => new WorksetTable();

		/// <summary>Joining geometry is Revit's to regenerate; the stand-in keeps no joins.</summary>
		public void AutoJoinElements() { }
	}

	public partial class Units
	{
		public void SetFormatOptions(UnitType unitType, FormatOptions options) => formats[unitType] = options;
	}

	public enum UnitSymbolType
	{
		UST_NONE = 0,
		UST_MM = 1,
		UST_PERCENT = 2,
		UST_PER_MILLE = 3
	}

	public partial class FormatOptions
	{
		public FormatOptions(DisplayUnitType displayUnits, UnitSymbolType unitSymbol) : this(displayUnits) { UnitSymbol = unitSymbol; }

		public UnitSymbolType UnitSymbol { get; set; } = UnitSymbolType.UST_NONE;
		public double Accuracy { get; set; } = 0.01;
		public bool UseDefault { get; set; } = true;
		public bool SuppressLeadingZeros { get; set; }
		public bool SuppressTrailingZeros { get; set; }
		public bool SuppressSpaces { get; set; }
		public bool UseDigitGrouping { get; set; }
		public bool UsePlusPrefix { get; set; }
	}

	public partial class SaveAsOptions
	{
		public bool OverwriteExistingFile { get; set; }
	}

	public partial class Options
	{
		public bool IncludeNonVisibleObjects { get; set; }
	}

	public partial class Outline
	{
		public bool IsEmpty => MinimumPoint == null || MaximumPoint == null || MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;
	}

	public partial class BoundingBoxXYZ
	{
		public bool Enabled { get; set; } = true;
	}

	public partial class Parameter
	{
		/// <summary>The unit the value is shown in: millimetres for lengths.</summary>
		public DisplayUnitType DisplayUnitType => StorageType == StorageType.Double && UnitUtils.IsLength(BuiltIn, Definition.Name) ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_GENERAL;

		/// <summary>Sets the value from text as the user would type it (lengths in millimetres).</summary>
		public bool SetValueString(string valueString)
		{
			switch (StorageType)
			{
				case StorageType.Double:
					double number;
					if (!double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return false;
					return Set(DisplayUnitType == DisplayUnitType.DUT_MILLIMETERS ? number / 304.8 : number);
				case StorageType.Integer:
					int integer;
					return int.TryParse(valueString, out integer) && Set(integer);
				case StorageType.String:
					return Set(valueString);
				default:
					return false;
			}
		}
	}

	/// <summary>What a saved model file says about itself, read from the file.</summary>
	public partial class BasicFileInfo
	{
		private readonly string path;

		private BasicFileInfo(string path) { this.path = path; }

		public static BasicFileInfo Extract(string file)
		{
			if (!System.IO.File.Exists(file)) throw new Autodesk.Revit.Exceptions.ArgumentException("The file does not exist.");
			return new BasicFileInfo(file);
		}

		/// <summary>The saved version: its GUID is taken from the file's contents, so each save that changes the file gives a new one.</summary>
		public DocumentVersion GetDocumentVersion()
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				return new DocumentVersion(new Guid(md5.ComputeHash(System.IO.File.ReadAllBytes(path))));
			}
		}
	}

	public partial class DocumentVersion
	{
		internal DocumentVersion(Guid versionGuid) { VersionGUID = versionGuid; }

		public Guid VersionGUID { get; }
	}
}
