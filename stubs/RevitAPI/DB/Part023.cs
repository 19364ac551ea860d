// Stands in for Revit's RevitAPI.dll: the members part 023 (the family library) calls that the other
// stand-in files lack: family editing (EditFamily, FamilyManager with its types and parameters; the
// types come back into the project when the family document is loaded again), kept in memory.
// (Branch s3core holds family editing in DB/FamilyEditing.cs: at that merge keep its copy and drop this.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Document
	{
		private FamilyManager familyManager;
		private Family editedFamily;

		/// <summary>A family document for the family: its types are the family's types in this document.</summary>
		public Document EditFamily(Family loadedFamily)
		{
			Document familyDoc = new Document { IsFamilyDocument = true, Title = loadedFamily.Name, Application = Application };
			familyDoc.editedFamily = loadedFamily;
			familyDoc.familyManager = new FamilyManager();
			foreach (ElementId id in loadedFamily.GetFamilySymbolIds())
			{
				familyDoc.familyManager.AddType(GetElement(id).Name);
			}
			familyDoc.familyManager.CurrentType = familyDoc.familyManager.Types.Cast<FamilyType>().FirstOrDefault();
			return familyDoc;
		}

		/// <summary>The family document's manager of types and parameters (null in a project).</summary>
		public FamilyManager FamilyManager
		{
			get
			{
				if (familyManager == null && IsFamilyDocument)
				{
					familyManager = new FamilyManager();
				}
				return familyManager;
			}
		}

		/// <summary>Closes the document; nothing is kept on disk.</summary>
		public bool Close(bool saveModified) => true;

		/// <summary>
		/// After a family document is loaded into a project: each of its types the family lacks there
		/// becomes a type of the family, with the type's parameter values.
		/// </summary>
		internal void SyncFamilyTypes(Family family, Document targetDocument)
		{
			if (familyManager == null) return;
			List<FamilySymbol> symbols = targetDocument.AllElements().OfType<FamilySymbol>().Where(s => s.familyId == family.Id).ToList();
			foreach (FamilyType type in familyManager.Types)
			{
				FamilySymbol symbol = symbols.FirstOrDefault(s => s.Name == type.Name);
				if (symbol == null)
				{
					symbol = new FamilySymbol { Name = type.Name, FamilyName = family.Name, Category = family.Category };
					symbol.familyId = family.Id;
					targetDocument.AddElement(symbol);
				}
				foreach (KeyValuePair<FamilyParameter, object> value in type.values)
				{
					Parameter parameter = symbol.EnsureParameter(value.Key.Definition.Name, value.Key.StorageType);
					if (value.Value is int i) parameter.Set(i);
					else if (value.Value is double d) parameter.Set(d);
					else if (value.Value is string s) parameter.Set(s);
				}
			}
		}
	}

	/// <summary>The types and parameters of a family document.</summary>
	public partial class FamilyManager
	{
		private readonly List<FamilyType> types = new List<FamilyType>();
		private readonly List<FamilyParameter> parameters = new List<FamilyParameter>();

		internal FamilyManager() { }

		public FamilyTypeSet Types => new FamilyTypeSet(types);

		public FamilyType CurrentType { get; set; }

		internal FamilyType AddType(string name)
		{
			FamilyType type = new FamilyType(name);
			types.Add(type);
			return type;
		}

		/// <summary>A new type, made the current one, with the current type's values.</summary>
		public FamilyType NewType(string typeName)
		{
			if (types.Any(t => t.Name == typeName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is already in use.");
			FamilyType type = AddType(typeName);
			if (CurrentType != null)
			{
				foreach (KeyValuePair<FamilyParameter, object> value in CurrentType.values) type.values[value.Key] = value.Value;
			}
			CurrentType = type;
			return type;
		}

		public FamilyParameter get_Parameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

		/// <summary>A new family parameter; a name already used is refused as Revit does.</summary>
		public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
		{
			if (get_Parameter(parameterName) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter name is already in use.");
			FamilyParameter parameter = new FamilyParameter(parameterName, StorageTypeOf(parameterType), isInstance);
			parameters.Add(parameter);
			return parameter;
		}

		private static StorageType StorageTypeOf(ParameterType parameterType)
		{
			switch (parameterType)
			{
				case ParameterType.Text:
				case ParameterType.URL: return StorageType.String;
				case ParameterType.Integer:
				case ParameterType.YesNo:
				case ParameterType.NumberOfPoles: return StorageType.Integer;
				case ParameterType.Material: return StorageType.ElementId;
				default: return StorageType.Double;
			}
		}

		public void Set(FamilyParameter familyParameter, int value) => Store(familyParameter, value);
		public void Set(FamilyParameter familyParameter, double value) => Store(familyParameter, value);
		public void Set(FamilyParameter familyParameter, string value) => Store(familyParameter, value);

		private void Store(FamilyParameter familyParameter, object value)
		{
			if (CurrentType == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("There is no current type.");
			CurrentType.values[familyParameter] = value;
		}
	}

	public partial class FamilyTypeSet : IEnumerable
	{
		private readonly List<FamilyType> items;
		internal FamilyTypeSet(List<FamilyType> items) { this.items = items.ToList(); }
		public int Size => items.Count;
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class FamilyType
	{
		internal readonly Dictionary<FamilyParameter, object> values = new Dictionary<FamilyParameter, object>();
		internal FamilyType(string name) { Name = name; }
		public string Name { get; }
	}

	public partial class FamilyParameter
	{
		internal FamilyParameter(string name, StorageType storageType, bool isInstance)
		{
			Definition = new InternalDefinition(name, BuiltInParameter.INVALID);
			StorageType = storageType;
			IsInstance = isInstance;
		}

		public Definition Definition { get; }
		public StorageType StorageType { get; }
		public bool IsInstance { get; }
		public bool IsReadOnly => false;
	}
}
