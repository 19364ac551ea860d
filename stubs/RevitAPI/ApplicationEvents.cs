// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.ApplicationServices): the application's document and failure
// events, opening model files, new family documents, and the ControlledApplication handed to add-ins at start-up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
	public partial class Application
	{
		public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
		public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
		public event EventHandler<DocumentCreatingEventArgs> DocumentCreating;
		public event EventHandler<DocumentOpeningEventArgs> DocumentOpening;
		public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

		private readonly List<Document> openedDocuments = new List<Document>();

		public string Username { get; set; } = Environment.UserName;

		/// <summary>A document this application opened or made, found by its path.</summary>
		internal Document OpenedDocument(string pathName) => openedDocuments.FirstOrDefault(d => string.Equals(d.PathName, pathName, StringComparison.OrdinalIgnoreCase));

		/// <summary>Reads the stand-in's model file (see ModelFile) and keeps the document open.</summary>
		public Document OpenDocumentFile(string fileName)
		{
			DocumentOpening?.Invoke(this, new DocumentOpeningEventArgs());
			Document document = ModelFile.Load(fileName);
			Register(document);
			openedDocuments.Add(document);
			return document;
		}

		/// <summary>A new, empty family document named after its template; the template itself is not read.</summary>
		public Document NewFamilyDocument(string templateFileName)
		{
			DocumentCreating?.Invoke(this, new DocumentCreatingEventArgs());
			Document document = new Document
			{
				Title = Path.GetFileNameWithoutExtension(templateFileName ?? string.Empty),
				IsFamilyDocument = true
			};
			Register(document);
			openedDocuments.Add(document);
			return document;
		}

		/// <summary>Raised by the stand-in after it has changed a document on the user's behalf.</summary>
		internal void OnDocumentChanged(DocumentChangedEventArgs args) => DocumentChanged?.Invoke(this, args);
	}

	/// <summary>The application as an add-in sees it during OnStartup.</summary>
	public partial class ControlledApplication
	{
		public event EventHandler<DocumentSavedEventArgs> DocumentSaved;
	}
}
