// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Category): categories by built-in id with their names,
// sub-categories and line styles, and the category sets used by bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class Category
	{
		private static readonly Dictionary<int, Category> builtIn = new Dictionary<int, Category>();

		internal Category(ElementId id, string name)
		{
			Id = id;
			Name = name;
			SubCategories = new CategoryNameMap();
		}

		public ElementId Id { get; }
		public string Name { get; internal set; }
		public Category Parent { get; internal set; }
		public CategoryNameMap SubCategories { get; }
		public Color LineColor { get; set; } = new Color(0, 0, 0);
		public Material Material { get; set; }
		public BuiltInCategory BuiltInCategory => Enum.IsDefined(typeof(BuiltInCategory), Id.IntegerValue) ? (BuiltInCategory)Id.IntegerValue : BuiltInCategory.INVALID;

		/// <summary>Line weight and pattern only change how Revit draws the category; the stand-in draws nothing and keeps neither.</summary>
		public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType) { }
		public void SetLinePatternId(ElementId linePatternId, GraphicsStyleType graphicsStyleType) { }

		/// <summary>Revit's names where they are not the id's words (OST_PipeCurves is "Pipes").</summary>
		private static readonly Dictionary<BuiltInCategory, string> revitNames = new Dictionary<BuiltInCategory, string>
		{
			{ BuiltInCategory.OST_PipeCurves, "Pipes" }, { BuiltInCategory.OST_DuctCurves, "Ducts" },
			{ BuiltInCategory.OST_FlexPipeCurves, "Flex Pipes" }, { BuiltInCategory.OST_FlexDuctCurves, "Flex Ducts" },
			{ BuiltInCategory.OST_PipeFitting, "Pipe Fittings" }, { BuiltInCategory.OST_DuctFitting, "Duct Fittings" },
			{ BuiltInCategory.OST_PipeAccessory, "Pipe Accessories" }, { BuiltInCategory.OST_DuctAccessory, "Duct Accessories" },
			{ BuiltInCategory.OST_DuctTerminal, "Air Terminals" }, { BuiltInCategory.OST_CableTray, "Cable Trays" },
			{ BuiltInCategory.OST_Conduit, "Conduits" }, { BuiltInCategory.OST_CableTrayFitting, "Cable Tray Fittings" },
			{ BuiltInCategory.OST_ConduitFitting, "Conduit Fittings" }, { BuiltInCategory.OST_MEPSpaces, "Spaces" },
			{ BuiltInCategory.OST_IOSModelGroups, "Model Groups" }, { BuiltInCategory.OST_IOSDetailGroups, "Detail Groups" },
			{ BuiltInCategory.OST_DetailComponents, "Detail Items" }, { BuiltInCategory.OST_GenericModel, "Generic Models" },
		};

		/// <summary>The shared category object of a built-in id, under Revit's name (the id's words without the OST_ prefix, else from the table).</summary>
		internal static Category Of(BuiltInCategory category)
		{
			lock (builtIn)
			{
				Category result;
				if (!builtIn.TryGetValue((int)category, out result))
				{
					string name;
					if (!revitNames.TryGetValue(category, out name))
						name = System.Text.RegularExpressions.Regex.Replace(category.ToString().Replace("OST_", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");
					result = new Category(new ElementId((int)category), name);
					builtIn[(int)category] = result;
				}
				return result;
			}
		}

		internal static Category GetCategory(Document document, ElementId categoryId)
		{
			if (categoryId == null) return null;
			if (Enum.IsDefined(typeof(BuiltInCategory), categoryId.IntegerValue)) return Of((BuiltInCategory)categoryId.IntegerValue);
			return document.Settings.Categories.Subcategory(categoryId);
		}

		public override bool Equals(object obj) => obj is Category other && other.Id == Id;
		public override int GetHashCode() => Id.IntegerValue;
	}

	public enum GraphicsStyleType
	{
		Projection = 1,
		Cut = 2
	}

	/// <summary>The document's categories: the built-in ones (Revit's ids and names, each document with its own sub-categories of them) and the sub-categories made in this document.</summary>
	public partial class Categories : IEnumerable
	{
		private readonly List<Category> subcategories = new List<Category>();
		private readonly Dictionary<BuiltInCategory, Category> builtIn = new Dictionary<BuiltInCategory, Category>();
		private static int nextSubcategoryId = -3000000;
		private readonly Document document;

		internal Categories(Document document) { this.document = document; }

		internal Category Subcategory(ElementId id) => subcategories.FirstOrDefault(c => c.Id == id);

		/// <summary>The built-in category as this document has it (Revit's id and name), its sub-categories this document's.</summary>
		public Category get_Item(BuiltInCategory categoryId)
		{
			if (!builtIn.ContainsKey(categoryId)) builtIn[categoryId] = new Category(Category.Of(categoryId).Id, Category.Of(categoryId).Name);
			return builtIn[categoryId];
		}

		public Category get_Item(string name)
		{
			foreach (BuiltInCategory category in Enum.GetValues(typeof(BuiltInCategory)))
			{
				if (category != BuiltInCategory.INVALID && Category.Of(category).Name == name) return get_Item(category);
			}
			return subcategories.FirstOrDefault(c => c.Name == name);
		}

		public bool Contains(string name) => get_Item(name) != null;

		public Category NewSubcategory(Category parentCategory, string name)
		{
			// A name in use in this document (the parent, as this document has it, holds this document's sub-categories only).
			Category existing = subcategories.FirstOrDefault(c => c.Parent == parentCategory && c.Name == name);
			if (existing != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use.");
			Category subcategory = new Category(new ElementId(nextSubcategoryId--), name) { Parent = parentCategory };
			parentCategory.SubCategories.Insert(name, subcategory);
			subcategories.Add(subcategory);
			// A sub-category is a line style: its projection and cut graphics styles are elements of the document.
			foreach (GraphicsStyleType styleType in new[] { GraphicsStyleType.Projection, GraphicsStyleType.Cut })
			{
				GraphicsStyle style = new GraphicsStyle { Name = name };
				document.AddElement(style);
				subcategory.graphicsStyles[styleType] = style;
			}
			return subcategory;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (BuiltInCategory category in Enum.GetValues(typeof(BuiltInCategory)))
			{
				if (category != BuiltInCategory.INVALID) yield return get_Item(category);
			}
		}
	}

	public partial class CategoryNameMap : IEnumerable
	{
		private readonly Dictionary<string, Category> items = new Dictionary<string, Category>();
		public bool Contains(string key) => items.ContainsKey(key);
		public Category get_Item(string key) => items.TryGetValue(key, out Category category) ? category : null;
		public bool Insert(string key, Category item) { if (items.ContainsKey(key)) return false; items[key] = item; return true; }
		public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
	}

	public partial class CategorySet : IEnumerable
	{
		private readonly List<Category> items = new List<Category>();
		public bool Insert(Category category) { if (Contains(category)) return false; items.Add(category); return true; }
		public bool Contains(Category category) => items.Any(c => c.Id == category.Id);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
