// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB failure handling): the options a transaction commits with,
// the preprocessor callers hand in, and the accessor over the failures of a transaction. The stand-in raises no
// failures of its own: a commit with options hands the preprocessor an accessor with no messages.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public enum FailureProcessingResult
	{
		Continue = 0,
		ProceedWithRollBack = 1,
		ProceedWithCommit = 2,
		WaitForUserInput = 3
	}

	public enum FailureSeverity
	{
		Warning = 1,
		Error = 2
	}

	public partial class FailureDefinitionId : IEquatable<FailureDefinitionId>
	{
		public FailureDefinitionId(Guid guid) { Guid = guid; }

		public Guid Guid { get; }

		public bool Equals(FailureDefinitionId other) => !ReferenceEquals(other, null) && other.Guid == Guid;
		public override bool Equals(object obj) => Equals(obj as FailureDefinitionId);
		public override int GetHashCode() => Guid.GetHashCode();
	}

	/// <summary>Ids of Revit's own failures that callers compare against.</summary>
	public static partial class BuiltInFailures
	{
		public static partial class RoomFailures
		{
			public static FailureDefinitionId RoomTagNotInRoom { get; } = new FailureDefinitionId(new Guid("4d6a6b2e-0000-4000-8000-000000000001"));
			public static FailureDefinitionId RoomTagNotInRoomToArea { get; } = new FailureDefinitionId(new Guid("4d6a6b2e-0000-4000-8000-000000000002"));
			public static FailureDefinitionId RoomTagNotInRoomToRoom { get; } = new FailureDefinitionId(new Guid("4d6a6b2e-0000-4000-8000-000000000003"));
			public static FailureDefinitionId RoomTagNotInRoomToSpace { get; } = new FailureDefinitionId(new Guid("4d6a6b2e-0000-4000-8000-000000000004"));
		}
	}

	public partial class FailureMessageAccessor
	{
		private readonly FailureDefinitionId definitionId;
		private readonly FailureSeverity severity;

		internal FailureMessageAccessor(FailureDefinitionId definitionId, FailureSeverity severity)
		{
			this.definitionId = definitionId;
			this.severity = severity;
		}

		public FailureDefinitionId GetFailureDefinitionId() => definitionId;
		public FailureSeverity GetSeverity() => severity;
	}

	public partial class FailuresAccessor
	{
		private readonly List<FailureMessageAccessor> messages = new List<FailureMessageAccessor>();
		private readonly string transactionName;

		internal FailuresAccessor(string transactionName) { this.transactionName = transactionName ?? string.Empty; }

		public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>(messages);
		public string GetTransactionName() => transactionName;
		/// <summary>As Revit: a failure that is not a warning cannot be deleted (ArgumentException).</summary>
		public void DeleteWarning(FailureMessageAccessor failure)
		{
			if (failure.GetSeverity() != FailureSeverity.Warning)
				throw new Autodesk.Revit.Exceptions.ArgumentException("failure is not a warning.");
			messages.Remove(failure);
		}
		public void DeleteAllWarnings() => messages.RemoveAll(message => message.GetSeverity() == FailureSeverity.Warning);
		public void ResolveFailure(FailureMessageAccessor failure) => messages.Remove(failure);
	}

	public interface IFailuresPreprocessor
	{
		FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
	}

	public partial class FailureHandlingOptions
	{
		internal IFailuresPreprocessor preprocessor;

		public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
		{
			this.preprocessor = preprocessor;
			return this;
		}

	}
}
