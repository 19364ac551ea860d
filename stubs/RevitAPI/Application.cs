// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.ApplicationServices, Attributes, Exceptions): the
// application object (version, language, shared-parameter file), the command attributes, and Revit's exceptions.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
	public partial class Application
	{
		internal readonly List<Document> openDocuments = new List<Document>();

		public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();
		/// <summary>
		/// Fixed at 2020 in this stub; Revit gives the running release's number.
		/// </summary>
		public string VersionNumber { get; internal set; } = "2020";
		public string VersionName { get; internal set; } = "Autodesk Revit 2020";
		/// <summary>
		/// Always Chinese_Simplified in this stub; Revit reports the language the session runs in.
		/// </summary>
		public LanguageType Language { get; internal set; } = LanguageType.Chinese_Simplified;
		/// <summary>
		/// Fixed white in this stub; Revit returns the background colour set in its options.
		/// </summary>
		public Color BackgroundColor { get; internal set; } = new Color(255, 255, 255);
		public string SharedParametersFilename { get; set; } = string.Empty;
		/// <summary>Revit's tolerance within which two points are one (about 0.16 mm), in feet.</summary>
		public double VertexTolerance { get; } = 0.0005233832795;

		/// <summary>The shared-parameter file named by SharedParametersFilename, read afresh; null when no such file exists.</summary>
		public DefinitionFile OpenSharedParameterFile()
		{
			if (string.IsNullOrEmpty(SharedParametersFilename) || !System.IO.File.Exists(SharedParametersFilename)) return null;
			return DefinitionFile.Read(SharedParametersFilename);
		}

		internal void Register(Document document)
		{
			document.Application = this;
			if (!openDocuments.Contains(document)) openDocuments.Add(document);
		}
	}

	public enum LanguageType
	{
		English_USA = 0,
		Chinese_Simplified = 6
	}

}

namespace Autodesk.Revit.DB
{
}

namespace Autodesk.Revit.Attributes
{
	/// <summary>
	/// Only Manual is defined here; Revit's TransactionMode also has ReadOnly.
	/// </summary>
	public enum TransactionMode
	{
		Manual = 1
	}

	public enum RegenerationOption
	{
		Automatic = 0,
		Manual = 1
	}

	public enum JournalingMode
	{
		NoCommandData = 1
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public partial class TransactionAttribute : Attribute
	{
		public TransactionAttribute(TransactionMode mode) { Mode = mode; }
		public TransactionMode Mode { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public partial class RegenerationAttribute : Attribute
	{
		public RegenerationAttribute(RegenerationOption option) { Option = option; }
		public RegenerationOption Option { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public partial class JournalingAttribute : Attribute
	{
		public JournalingAttribute(JournalingMode mode) { Mode = mode; }
		public JournalingMode Mode { get; }
	}
}

namespace Autodesk.Revit.Exceptions
{
	public partial class ApplicationException : System.ApplicationException
	{
		public ApplicationException() { }
		public ApplicationException(string message) : base(message) { }
	}

	public partial class OperationCanceledException : ApplicationException
	{
	}

	public partial class InvalidOperationException : ApplicationException
	{
		public InvalidOperationException() { }
		public InvalidOperationException(string message) : base(message) { }
	}

	public partial class ArgumentException : ApplicationException
	{
		public ArgumentException() { }
		public ArgumentException(string message) : base(message) { }
	}

	public partial class ArgumentNullException : ArgumentException
	{
	}

	public partial class ArgumentsInconsistentException : ArgumentException
	{
		public ArgumentsInconsistentException() { }
		public ArgumentsInconsistentException(string message) : base(message) { }
	}

	public partial class ArgumentOutOfRangeException : ArgumentException
	{
	}

}
