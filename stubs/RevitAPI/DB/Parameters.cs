// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB parameters): Parameter values kept on the element,
// definitions, shared-parameter files and bindings, and the unit helpers callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public enum StorageType
	{
		None = 0,
		Integer = 1,
		Double = 2,
		String = 3,
		ElementId = 4
	}

	public partial class Parameter
	{
		private object value;

		internal Parameter(Element element, string name, BuiltInParameter builtIn, StorageType storageType)
		{
			Element = element;
			BuiltIn = builtIn;
			StorageType = storageType;
			Definition = new InternalDefinition(name, builtIn);
			Id = builtIn != BuiltInParameter.INVALID ? new ElementId((int)builtIn) : new ElementId(Math.Abs(name.GetHashCode() % 1000000) + 1000000);
		}

		internal BuiltInParameter BuiltIn { get; }
		internal object Value => value;
		public Element Element { get; }
		public Definition Definition { get; internal set; }
		public ElementId Id { get; }
		public StorageType StorageType { get; internal set; }
		public bool IsReadOnly { get; internal set; }
		public bool HasValue => value != null;
		public bool IsShared => GUID != Guid.Empty;
		public Guid GUID { get; internal set; } = Guid.Empty;

		public double AsDouble()
		{
			if (value is double d) return d;
			if (value is int i) return i;
			double parsed;
			if (value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)) return parsed;
			return 0.0;
		}

		public int AsInteger()
		{
			if (value is int i) return i;
			if (value is double d) return (int)d;
			if (value is ElementId id) return id.IntegerValue;
			int parsed;
			if (value is string s && int.TryParse(s, out parsed)) return parsed;
			return 0;
		}

		public string AsString()
		{
			if (value == null) return null;
			if (StorageType == StorageType.String) return value.ToString();
			return null;
		}

		public ElementId AsElementId()
		{
			if (value is ElementId id) return id;
			if (value is int i) return new ElementId(i);
			return ElementId.InvalidElementId;
		}

		/// <summary>The value as the user would read it: lengths in millimetres, element ids as the element's name.</summary>
		public string AsValueString()
		{
			if (value == null) return string.Empty;
			switch (StorageType)
			{
				case StorageType.Double:
					return UnitUtils.IsLength(BuiltIn, Definition.Name)
						? Math.Round(AsDouble() * 304.8, 2).ToString(CultureInfo.InvariantCulture) + " mm"
						: Math.Round(AsDouble(), 4).ToString(CultureInfo.InvariantCulture);
				case StorageType.Integer:
					return AsInteger().ToString();
				case StorageType.ElementId:
					Element target = Element?.Document?.GetElement(AsElementId());
					return target != null ? target.Name : AsElementId().IntegerValue.ToString();
				default:
					return value.ToString();
			}
		}

		/// <summary>
		/// Sets a double. Like Revit, a value of another storage type is refused (false); a parameter that has no value yet
		/// (one the stand-in made on first use) takes the storage type of the first value set.
		/// </summary>
		public bool Set(double value) => Store(StorageType.Double, value);

		public bool Set(int value) => Store(StorageType.Integer, value);

		public bool Set(string value) => Store(StorageType.String, value);

		public bool Set(ElementId value) => Store(StorageType.ElementId, value);

		private bool Store(StorageType storageType, object newValue)
		{
			if (IsReadOnly) return false;
			if (!HasValue) StorageType = storageType;
			if (StorageType != storageType) return false;
			value = newValue;
			Element?.ParameterChanged(this);
			return true;
		}

		/// <summary>Sets the value without the read-only check (Revit itself, the model file).</summary>
		internal void SetValue(object newValue)
		{
			value = newValue;
		}

		internal Parameter CopyTo(Element element)
		{
			Parameter copy = new Parameter(element, Definition.Name, BuiltIn, StorageType);
			copy.value = value;
			copy.IsReadOnly = IsReadOnly;
			copy.GUID = GUID;
			return copy;
		}
	}

	public partial class Element
	{
		/// <summary>Keeps element state that mirrors a parameter in step with it.</summary>
		internal virtual void ParameterChanged(Parameter parameter) { }
	}

	public abstract partial class Definition
	{
		public string Name { get; internal set; }
		public virtual ParameterType ParameterType { get; internal set; } = ParameterType.Text;
		public virtual BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;
	}

	public partial class InternalDefinition : Definition
	{
		internal InternalDefinition(string name, BuiltInParameter builtIn)
		{
			Name = name;
			BuiltInParameter = builtIn;
		}

		public BuiltInParameter BuiltInParameter { get; }
	}

	public partial class ExternalDefinition : Definition
	{
		internal ExternalDefinition(string name, ParameterType type, Guid guid)
		{
			Name = name;
			ParameterType = type;
			GUID = guid;
		}

		public Guid GUID { get; }
		public bool Visible { get; internal set; } = true;
		public string Description { get; internal set; } = string.Empty;
		public DefinitionGroup OwnerGroup { get; internal set; }
	}

	public enum ParameterType
	{
		Text = 1,
		Integer = 2,
		Number = 3,
		Length = 4,
		URL = 8,
		Material = 9,
		YesNo = 10,
		Acceleration = 11,
		Angle = 12,
		Area = 13,
		AreaForce = 14,
		AreaForcePerLength = 15,
		BarDiameter = 16,
		ColorTemperature = 17,
		CrackWidth = 18,
		Currency = 19,
		ElectricalApparentPower = 20,
		ElectricalCableTraySize = 21,
		ElectricalConduitSize = 22,
		ElectricalCurrent = 23,
		ElectricalDemandFactor = 24,
		ElectricalEfficacy = 25,
		ElectricalFrequency = 26,
		ElectricalIlluminance = 27,
		ElectricalLuminance = 28,
		ElectricalLuminousFlux = 29,
		ElectricalLuminousIntensity = 30,
		ElectricalPotential = 31,
		ElectricalPower = 32,
		ElectricalPowerDensity = 33,
		ElectricalResistivity = 34,
		ElectricalTemperature = 35,
		ElectricalWattage = 36,
		Energy = 37,
		Force = 38,
		ForceLengthPerAngle = 39,
		ForcePerLength = 40,
		HVACAirflow = 41,
		HVACAirflowDensity = 42,
		HVACAirflowDividedByCoolingLoad = 43,
		HVACAirflowDividedByVolume = 44,
		HVACAreaDividedByCoolingLoad = 45,
		HVACAreaDividedByHeatingLoad = 46,
		HVACCoefficientOfHeatTransfer = 47,
		HVACCoolingLoad = 48,
		HVACCoolingLoadDividedByArea = 49,
		HVACCoolingLoadDividedByVolume = 50,
		HVACCrossSection = 51,
		HVACDensity = 52,
		HVACDuctInsulationThickness = 53,
		HVACDuctLiningThickness = 54,
		HVACDuctSize = 55,
		HVACFriction = 56,
		HVACHeatGain = 57,
		HVACHeatingLoad = 58,
		HVACHeatingLoadDividedByArea = 59,
		HVACHeatingLoadDividedByVolume = 60,
		HVACPermeability = 61,
		HVACPower = 62,
		HVACPowerDensity = 63,
		HVACPressure = 64,
		HVACRoughness = 65,
		HVACSlope = 66,
		HVACSpecificHeat = 67,
		HVACSpecificHeatOfVaporization = 68,
		HVACTemperature = 69,
		HVACThermalConductivity = 70,
		HVACThermalMass = 71,
		HVACThermalResistance = 72,
		HVACViscosity = 73,
		Invalid = 74,
		LinearForce = 75,
		LinearForcePerLength = 76,
		LinearMoment = 77,
		LoadClassification = 78,
		Mass = 79,
		MassDensity = 80,
		MassPerUnitArea = 81,
		MassPerUnitLength = 82,
		Moment = 83,
		MomentOfInertia = 84,
		NumberOfPoles = 85,
		Period = 86,
		PipeInsulationThickness = 87,
		PipeSize = 88,
		PipingDensity = 89,
		PipingFlow = 90,
		PipingFriction = 91,
		PipingPressure = 92,
		PipingRoughness = 93,
		PipingSlope = 94,
		PipingTemperature = 95,
		PipingVelocity = 96,
		PipingViscosity = 97,
		PipingVolume = 98,
		ReinforcementArea = 99,
		ReinforcementAreaperUnitLength = 100,
		ReinforcementCover = 101,
		ReinforcementLength = 102,
		ReinforcementSpacing = 103,
		Rotation = 104,
		SectionArea = 105,
		SectionDimension = 106,
		SectionModulus = 107,
		SectionProperty = 108,
		Slope = 109,
		Stress = 110,
		StructuralVelocity = 111,
		ThermalExpansion = 112,
		Volume = 113,
		WarpingConstant = 114,
		Weight = 115,
		WeightPerUnitLength = 116,
		WireSize = 117
	}

	public enum BuiltInParameterGroup
	{
		INVALID = -1,
		PG_DATA = -5007,
		PG_ADSK_MODEL_PROPERTIES = -5100,
		PG_ANALYSIS_RESULTS = -5101,
		PG_ANALYTICAL_MODEL = -5102,
		PG_ANALYTICAL_PROPERTIES = -5103,
		PG_CONSTRAINTS = -5104,
		PG_CONSTRUCTION = -5105,
		PG_ELECTRICAL = -5106,
		PG_ELECTRICAL_CIRCUITING = -5107,
		PG_ELECTRICAL_ENGINEERING = -5108,
		PG_ELECTRICAL_LIGHTING = -5109,
		PG_ELECTRICAL_LOADS = -5110,
		PG_ENERGY_ANALYSIS = -5111,
		PG_GENERAL = -5112,
		PG_GEOMETRY = -5113,
		PG_GRAPHICS = -5114,
		PG_GREEN_BUILDING = -5115,
		PG_IDENTITY_DATA = -5116,
		PG_IFC = -5117,
		PG_LIFE_SAFETY = -5118,
		PG_LIGHT_PHOTOMETRICS = -5119,
		PG_MATERIALS = -5120,
		PG_MECHANICAL = -5121,
		PG_MECHANICAL_AIRFLOW = -5122,
		PG_MECHANICAL_LOADS = -5123,
		PG_PHASING = -5124,
		PG_PLUMBING = -5125,
		PG_REBAR_ARRAY = -5126,
		PG_SCHEDULE_GRAPHICS = -5127,
		PG_SEGMENTS_FITTINGS = -5128,
		PG_STRUCTURAL = -5129,
		PG_STRUCTURAL_ANALYSIS = -5130,
		PG_TEXT = -5131,
		PG_TITLE = -5132,
		PG_VISIBILITY = -5133
	}

	public partial class ParameterSet : IEnumerable
	{
		private readonly List<Parameter> items = new List<Parameter>();
		public bool Insert(Parameter parameter) { if (items.Contains(parameter)) return false; items.Add(parameter); return true; }
		public bool Contains(Parameter parameter) => items.Contains(parameter);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(items);
	}

	public partial class ParameterSetIterator
	{
		private readonly List<Parameter> items;
		private int position = -1;
		internal ParameterSetIterator(List<Parameter> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}

	public partial class ParameterMap : IEnumerable
	{
		private readonly Dictionary<string, Parameter> items = new Dictionary<string, Parameter>();
		public bool Contains(string key) => items.ContainsKey(key);
		public Parameter get_Item(string key) => items.TryGetValue(key, out Parameter parameter) ? parameter : null;
		public bool Insert(string key, Parameter parameter) { if (items.ContainsKey(key)) return false; items[key] = parameter; return true; }
		public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
	}

	/// <summary>
	/// A shared-parameter file: a tab-separated text file of groups ("GROUP id name") and parameters
	/// ("PARAM guid name datatype datacategory groupid visible description usermodifiable"). It is read when opened and
	/// written again whenever a group or a definition is added.
	/// </summary>
	public partial class DefinitionFile
	{
		internal DefinitionFile(string fileName)
		{
			Filename = fileName;
			Groups = new DefinitionGroups(this);
		}

		public string Filename { get; }
		public DefinitionGroups Groups { get; }

		internal static DefinitionFile Read(string fileName)
		{
			DefinitionFile file = new DefinitionFile(fileName);
			Dictionary<string, DefinitionGroup> byId = new Dictionary<string, DefinitionGroup>();
			List<string[]> parameters = new List<string[]>();
			foreach (string line in System.IO.File.ReadAllLines(fileName))
			{
				string[] fields = line.Split('\t');
				if (fields[0] == "GROUP" && fields.Length >= 3) byId[fields[1]] = file.Groups.Add(new DefinitionGroup(file, fields[2]));
				else if (fields[0] == "PARAM" && fields.Length >= 6) parameters.Add(fields);
			}
			foreach (string[] fields in parameters)
			{
				DefinitionGroup group;
				if (!byId.TryGetValue(fields[5], out group)) continue;
				ParameterType type;
				if (!Enum.TryParse(fields[3], true, out type)) type = ParameterType.Text;
				group.Definitions.Add(new ExternalDefinition(fields[2], type, new Guid(fields[1]))
				{
					Visible = fields.Length <= 6 || fields[6] != "0",
					Description = fields.Length > 7 ? fields[7] : string.Empty,
					OwnerGroup = group
				});
			}
			return file;
		}

		internal void Write()
		{
			List<string> lines = new List<string>
			{
				"# This is a Revit shared parameter file.",
				"# Do not edit manually.",
				"*META\tVERSION\tMINVERSION",
				"META\t2\t1",
				"*GROUP\tID\tNAME"
			};
			List<DefinitionGroup> groups = Groups.ToList();
			for (int i = 0; i < groups.Count; i++) lines.Add("GROUP\t" + (i + 1) + "\t" + groups[i].Name);
			lines.Add("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE");
			for (int i = 0; i < groups.Count; i++)
			{
				foreach (ExternalDefinition definition in groups[i].Definitions.OfType<ExternalDefinition>())
				{
					lines.Add(string.Join("\t", "PARAM", definition.GUID.ToString(), definition.Name, definition.ParameterType.ToString().ToUpperInvariant(), string.Empty,
						(i + 1).ToString(), definition.Visible ? "1" : "0", definition.Description, "1"));
				}
			}
			System.IO.File.WriteAllLines(Filename, lines);
		}
	}

	public partial class DefinitionGroups : IEnumerable<DefinitionGroup>
	{
		private readonly List<DefinitionGroup> items = new List<DefinitionGroup>();
		private readonly DefinitionFile file;
		internal DefinitionGroups(DefinitionFile file) { this.file = file; }
		public DefinitionGroup get_Item(string name) => items.FirstOrDefault(g => g.Name == name);
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public DefinitionGroup this[string name] => get_Item(name);

		public DefinitionGroup Create(string name)
		{
			DefinitionGroup group = Add(new DefinitionGroup(file, name));
			file.Write();
			return group;
		}

		internal DefinitionGroup Add(DefinitionGroup group)
		{
			items.Add(group);
			return group;
		}

		public IEnumerator<DefinitionGroup> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
	}

	public partial class DefinitionGroup
	{
		internal DefinitionGroup(DefinitionFile file, string name)
		{
			Name = name;
			Definitions = new Definitions(file);
		}

		public string Name { get; }
		public Definitions Definitions { get; }
	}

	public partial class Definitions : IEnumerable<Definition>
	{
		private readonly List<Definition> items = new List<Definition>();
		private readonly DefinitionFile file;
		private readonly DefinitionGroup group;

		internal Definitions(DefinitionFile file) { this.file = file; }

		public Definition get_Item(string name) => items.FirstOrDefault(d => d.Name == name);
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Definition this[string name] => get_Item(name);
		public bool Contains(Definition definition) => items.Contains(definition);

		public Definition Create(ExternalDefinitionCreationOptions options)
		{
			ExternalDefinition definition = new ExternalDefinition(options.Name, options.Type, Guid.NewGuid())
			{
				Visible = options.Visible,
				Description = options.Description ?? string.Empty,
				OwnerGroup = group
			};
			Add(definition);
			file.Write();
			return definition;
		}

		internal void Add(Definition definition) => items.Add(definition);

		public IEnumerator<Definition> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
	}

	public partial class ExternalDefinitionCreationOptions
	{
		public ExternalDefinitionCreationOptions(string name, ParameterType type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; set; }
		public ParameterType Type { get; set; }
		public Guid? GUID { get; set; }
		public bool Visible { get; set; } = true;
		public bool UserModifiable { get; set; } = true;
		public string Description { get; set; }
	}

	public abstract partial class Binding
	{
	}

	public abstract partial class ElementBinding : Binding
	{
		protected ElementBinding() { Categories = new CategorySet(); }
		protected ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
		public CategorySet Categories { get; set; }
	}

	public partial class InstanceBinding : ElementBinding
	{
		public InstanceBinding() { }
		public InstanceBinding(CategorySet categories) : base(categories) { }
	}

	public partial class TypeBinding : ElementBinding
	{
		public TypeBinding() { }
		public TypeBinding(CategorySet categories) : base(categories) { }
	}

	/// <summary>Project parameter bindings: binding a definition adds the parameter to the elements of the bound categories.</summary>
	public partial class BindingMap : IEnumerable
	{
		private readonly Dictionary<Definition, Binding> items = new Dictionary<Definition, Binding>();
		private readonly Document document;
		internal BindingMap(Document document) { this.document = document; }

		public bool Contains(Definition key) => items.Keys.Any(d => d.Name == key.Name);
		public Binding get_Item(Definition key) => items.FirstOrDefault(p => p.Key.Name == key.Name).Value;

		public bool Insert(Definition key, Binding item) => Insert(key, item, BuiltInParameterGroup.PG_DATA);

		public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
		{
			if (Contains(key)) return false;
			items[key] = item;
			Apply(key, item);
			return true;
		}

		public bool ReInsert(Definition key, Binding item) => ReInsert(key, item, BuiltInParameterGroup.PG_DATA);

		public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
		{
			Definition existing = items.Keys.FirstOrDefault(d => d.Name == key.Name);
			if (existing != null) items.Remove(existing);
			items[key] = item;
			Apply(key, item);
			return true;
		}

		private void Apply(Definition key, Binding item)
		{
			if (document != null) foreach (Element element in document.AllElements()) Apply(key, item, element);
		}

		/// <summary>An element added later gets the parameters bound to its category too.</summary>
		internal void Apply(Element element)
		{
			foreach (KeyValuePair<Definition, Binding> pair in items) Apply(pair.Key, pair.Value, element);
		}

		private static void Apply(Definition key, Binding item, Element element)
		{
			ElementBinding binding = item as ElementBinding;
			if (binding == null || element.Category == null || !binding.Categories.Contains(element.Category)) return;
			if (binding is TypeBinding != element is ElementType) return;
			StorageType storage = key.ParameterType == ParameterType.Text || key.ParameterType == ParameterType.URL ? StorageType.String
				: (key.ParameterType == ParameterType.Integer || key.ParameterType == ParameterType.YesNo ? StorageType.Integer : StorageType.Double);
			Parameter parameter = element.EnsureParameter(key.Name, storage);
			if (key is ExternalDefinition external) parameter.GUID = external.GUID;
		}

		public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(items.ToList());
		public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
	}

	public partial class DefinitionBindingMapIterator
	{
		private readonly List<KeyValuePair<Definition, Binding>> items;
		private int position = -1;
		internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position].Value;
		public void Reset() => position = -1;
	}

	public enum UnitType
	{
		UT_Undefined = -2,
		UT_Length = 0,
		UT_Area = 1,
		UT_Volume = 2,
		UT_Angle = 3,
		UT_HVAC_Airflow = 4,
		UT_Piping_Flow = 5,
		UT_HVAC_Velocity = 6,
		UT_Piping_Velocity = 7,
		UT_PipeSize = 8,
		UT_HVAC_DuctSize = 9,
		UT_Piping_Slope = 10
	}

	public enum DisplayUnitType
	{
		DUT_UNDEFINED = -2,
		DUT_METERS = 0,
		DUT_CENTIMETERS = 1,
		DUT_MILLIMETERS = 2,
		DUT_DECIMAL_INCHES = 4,
		DUT_SQUARE_METERS = 5,
		DUT_CUBIC_METERS = 6,
		DUT_DECIMAL_DEGREES = 7,
		DUT_CUBIC_METERS_PER_HOUR = 9,
		DUT_LITERS_PER_SECOND = 10,
		DUT_METERS_PER_SECOND = 11,
		DUT_GENERAL = 12,
		DUT_CELSIUS = 13,
		DUT_KILOWATTS = 14,
		DUT_PERCENTAGE = 15,
		DUT_PER_MILLE = 16
	}

	/// <summary>Conversion between internal units (feet, square feet, cubic feet, radians, cubic feet per second, feet per second) and display units.</summary>
	public static partial class UnitUtils
	{
		private static double Factor(DisplayUnitType unit)
		{
			switch (unit)
			{
				case DisplayUnitType.DUT_METERS: return 0.3048;
				case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
				case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
				case DisplayUnitType.DUT_DECIMAL_INCHES: return 12.0;
				case DisplayUnitType.DUT_SQUARE_METERS: return 0.09290304;
				case DisplayUnitType.DUT_CUBIC_METERS: return 0.028316846592;
				case DisplayUnitType.DUT_DECIMAL_DEGREES: return 180.0 / Math.PI;
				case DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR: return 0.028316846592 * 3600.0;
				case DisplayUnitType.DUT_LITERS_PER_SECOND: return 28.316846592;
				case DisplayUnitType.DUT_METERS_PER_SECOND: return 0.3048;
				case DisplayUnitType.DUT_KILOWATTS: return 0.09290304 / 1000.0;
				case DisplayUnitType.DUT_PERCENTAGE: return 100.0;
				default: return 1.0;
			}
		}

		public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => displayUnit == DisplayUnitType.DUT_CELSIUS ? value - 273.15 : value * Factor(displayUnit);

		public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => displayUnit == DisplayUnitType.DUT_CELSIUS ? value + 273.15 : value / Factor(displayUnit);

		internal static bool IsLength(BuiltInParameter builtIn, string name)
		{
			string text = builtIn != BuiltInParameter.INVALID ? builtIn.ToString() : (name ?? string.Empty);
			return text.Contains("DIAM") || text.Contains("WIDTH") || text.Contains("HEIGHT") || text.Contains("LENGTH") || text.Contains("OFFSET")
				|| text.Contains("ELEVATION") || text.Contains("SIZE") && !text.Contains("SCALE");
		}
	}
}
