// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB worksets): a document that is not workshared has one
// workset, which is also the active one.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
	public partial class WorksetId : IEquatable<WorksetId>
	{
		public WorksetId(int id) { IntegerValue = id; }

		public int IntegerValue { get; }

		internal static WorksetId Default { get; } = new WorksetId(0);

		public bool Equals(WorksetId other) => !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue;
		public override bool Equals(object obj) => Equals(obj as WorksetId);
		public override int GetHashCode() => IntegerValue;

		public static bool operator ==(WorksetId left, WorksetId right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		public static bool operator !=(WorksetId left, WorksetId right) => !(left == right);
	}

	public partial class Workset
	{
		internal Workset(WorksetId id) { Id = id; }

		public WorksetId Id { get; }
		/// <summary>
		/// Every workset here is named Workset1 whatever its id, while Revit gives each workset its
		/// own name.
		/// </summary>
		public string Name => "Workset1";
		public bool IsEditable => true;
		public string Owner => Environment.UserName;
	}

	public partial class WorksetTable
	{
		public WorksetId GetActiveWorksetId() => WorksetId.Default;
		public Workset GetWorkset(WorksetId id) => new Workset(id);
	}
}
