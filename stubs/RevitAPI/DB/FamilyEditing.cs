// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB family editing): a family document's manager of family
// types and family parameters, kept in memory with the family document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class FamilyManager
	{
		private readonly List<FamilyType> types = new List<FamilyType>();
		private readonly List<FamilyParameter> parameters = new List<FamilyParameter>();
		private FamilyType currentType;

		internal FamilyManager(IEnumerable<string> typeNames)
		{
			foreach (string name in typeNames) types.Add(new FamilyType(name));
			currentType = types.FirstOrDefault();
		}

		internal IEnumerable<FamilyType> TypeList => types;

		public FamilyTypeSet Types
		{
			get
			{
				FamilyTypeSet set = new FamilyTypeSet();
				set.items.AddRange(types);
				return set;
			}
		}

		public FamilyType CurrentType
		{
			get => currentType;
			set => currentType = value;
		}

		public FamilyType NewType(string typeName)
		{
			if (types.Any(t => t.Name == typeName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is already in use.");
			FamilyType type = new FamilyType(typeName);
			if (currentType != null) foreach (KeyValuePair<FamilyParameter, object> value in currentType.values) type.values[value.Key] = value.Value;
			types.Add(type);
			currentType = type;
			return type;
		}

		public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
		{
			if (parameters.Any(p => p.Definition.Name == parameterName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter name is already in use.");
			FamilyParameter parameter = new FamilyParameter(parameterName, parameterType, isInstance);
			parameters.Add(parameter);
			return parameter;
		}

		public FamilyParameter get_Parameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

		public void Set(FamilyParameter familyParameter, double value) => Store(familyParameter, StorageType.Double, value);
		public void Set(FamilyParameter familyParameter, int value) => Store(familyParameter, StorageType.Integer, value);
		public void Set(FamilyParameter familyParameter, string value) => Store(familyParameter, StorageType.String, value);
		public void Set(FamilyParameter familyParameter, ElementId value) => Store(familyParameter, StorageType.ElementId, value);

		/// <summary>Sets the parameter's value in the current type; a value of another storage type is refused like Revit.</summary>
		private void Store(FamilyParameter familyParameter, StorageType storageType, object value)
		{
			// Unlike Revit, which throws when a document is changed outside an open transaction,
			// this stub sets the value without any transaction check.
			if (currentType == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The family has no current type.");
			if (familyParameter.StorageType != storageType) throw new Autodesk.Revit.Exceptions.ArgumentException("The value does not match the parameter's storage type.");
			currentType.values[familyParameter] = value;
		}
	}

	public partial class FamilyParameter
	{
		internal FamilyParameter(string name, ParameterType parameterType, bool isInstance)
		{
			Definition = new InternalDefinition(name, BuiltInParameter.INVALID);
			IsInstance = isInstance;
			switch (parameterType)
			{
				case ParameterType.Text:
				case ParameterType.URL: StorageType = StorageType.String; break;
				case ParameterType.Integer:
				case ParameterType.YesNo: StorageType = StorageType.Integer; break;
				case ParameterType.Material: StorageType = StorageType.ElementId; break;
				default: StorageType = StorageType.Double; break;
			}
		}

		public Definition Definition { get; }
		public bool IsInstance { get; }
		/// <summary>
		/// Always false in this stub, unlike Revit, where a parameter that cannot be changed
		/// directly reports true.
		/// </summary>
		public bool IsReadOnly => false;
		public StorageType StorageType { get; }
		/// <summary>The parameter's formula; empty when it has none (nothing here sets one).</summary>
		public string Formula { get; internal set; } = "";
	}

	public partial class FamilyType
	{
		internal readonly Dictionary<FamilyParameter, object> values = new Dictionary<FamilyParameter, object>();

		internal FamilyType(string name) { Name = name; }

		public string Name { get; }
	}

	public partial class FamilyTypeSet : IEnumerable
	{
		internal readonly List<FamilyType> items = new List<FamilyType>();
		public int Size => items.Count;
		public bool IsEmpty => items.Count == 0;
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class Document
	{
		private FamilyManager familyManager;

		/// <summary>A family document's manager: its types are those the family had in the project it was opened from.</summary>
		public FamilyManager FamilyManager => IsFamilyDocument ? familyManager ?? (familyManager = new FamilyManager(new[] { Title })) : null;

		public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate => IsFamilyDocument ? familyCreate ?? (familyCreate = new Autodesk.Revit.Creation.FamilyItemFactory(this)) : null;

		private Autodesk.Revit.Creation.FamilyItemFactory familyCreate;

		/// <summary>Opens the family for editing: a family document named after it, with a type for each of its symbols.</summary>
		public Document EditFamily(Family loadedFamily)
		{
			// Unlike Revit, which refuses to open a family for editing while a transaction is open
			// in this document, this stub does not check for one.
			if (loadedFamily == null || !loadedFamily.IsEditable) throw new Autodesk.Revit.Exceptions.ArgumentException("The family cannot be edited.");
			Document familyDocument = new Document { Title = loadedFamily.Name, IsFamilyDocument = true, Application = Application };
			familyDocument.familyManager = new FamilyManager(loadedFamily.GetFamilySymbolIds().Select(id => GetElement(id).Name));
			return familyDocument;
		}

		/// <summary>Loads a family file and returns its type of that name (null when the family has none).</summary>
		public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol) => LoadFamilySymbol(filename, name, null, out symbol);

		public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
		{
			Family family;
			LoadFamily(filename, familyLoadOptions, out family);
			string familyName = System.IO.Path.GetFileNameWithoutExtension(filename ?? string.Empty);
			symbol = AllElements().OfType<FamilySymbol>().FirstOrDefault(s => s.Family != null && s.Family.Name == familyName && s.Name == name);
			return symbol != null;
		}
	}
}
