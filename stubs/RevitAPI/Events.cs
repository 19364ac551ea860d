// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Events): the arguments of the application's document and
// failure events. Revit raises these events itself; the stand-in raises them where it does the matching work.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Events
{
	/// <summary>Arguments of an event raised after Revit has worked on a document.</summary>
	public partial class RevitAPIPostDocEventArgs : EventArgs
	{
		internal RevitAPIPostDocEventArgs(Document document) { Document = document; }
		public Document Document { get; }
	}

	public partial class DocumentSavedEventArgs : RevitAPIPostDocEventArgs
	{
		private DocumentSavedEventArgs(Document document) : base(document) { }
	}

	public partial class DocumentClosingEventArgs : EventArgs
	{
	}

	public partial class DocumentCreatingEventArgs : EventArgs
	{
	}

	public partial class DocumentOpeningEventArgs : EventArgs
	{
	}

	/// <summary>What one committed transaction added, changed and deleted.</summary>
	public partial class DocumentChangedEventArgs : EventArgs
	{
		private readonly Document document;
		private readonly List<ElementId> added, modified, deleted;

		internal DocumentChangedEventArgs(Document document, IEnumerable<ElementId> added, IEnumerable<ElementId> modified, IEnumerable<ElementId> deleted)
		{
			this.document = document;
			this.added = added.ToList();
			this.modified = modified.ToList();
			this.deleted = deleted.ToList();
		}

		public Document GetDocument() => document;
		public ICollection<ElementId> GetAddedElementIds() => added.ToList();
		public ICollection<ElementId> GetModifiedElementIds() => modified.ToList();
		public ICollection<ElementId> GetDeletedElementIds() => deleted.ToList();
	}

	/// <summary>Handed to FailuresProcessing handlers; the result they set is kept for Revit to act on.</summary>
	public partial class FailuresProcessingEventArgs : EventArgs
	{
		private readonly FailuresAccessor failuresAccessor;

		internal FailuresProcessingEventArgs(FailuresAccessor failuresAccessor) { this.failuresAccessor = failuresAccessor; }

		internal FailureProcessingResult ProcessingResult { get; private set; } = FailureProcessingResult.Continue;

		public FailuresAccessor GetFailuresAccessor() => failuresAccessor;
		public void SetProcessingResult(FailureProcessingResult result) => ProcessingResult = result;
	}
}
